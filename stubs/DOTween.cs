// Stand-in for DOTween (DG.Tweening), which no registry serves: the tweens the game starts on
// transforms and cameras. They run each frame after the scripts' Update; one whose target is
// destroyed is dropped.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only three of DOTween's eases exist here. The library's Ease also has Linear, the In and
    /// InOut forms and more. OutQuad is DOTween's default as well.
    /// </summary>
    public enum Ease { OutQuad, OutCubic, OutCirc }

    /// <summary>
    /// RotateMode has only Fast and WorldAxisAdd here; DOTween also offers FastBeyond360 and
    /// LocalAxisAdd.
    /// </summary>
    public enum RotateMode { Fast, WorldAxisAdd }

    public class Tweener
    {
        static readonly List<Tweener> s_Running = new List<Tweener>();

        static Tweener()
        {
            Engine.s_AfterUpdate += () => { foreach (var t in s_Running.ToArray()) t.Tick(); };
            Engine.s_ResetHooks += () => s_Running.Clear();
        }

        readonly UnityEngine.Object m_Target;
        readonly float m_Duration;
        readonly Action m_Begin;
        readonly Action<float> m_Apply;
        Ease m_Ease = Ease.OutQuad;
        bool m_Unscaled, m_Started;
        float m_Elapsed;
        TweenCallback m_OnComplete;

        /// <summary>begin captures the start value when the tween first runs; apply sets the value for an eased 0..1.</summary>
        internal Tweener(UnityEngine.Object target, float duration, Action begin, Action<float> apply)
        {
            m_Target = target;
            m_Duration = duration;
            m_Begin = begin;
            m_Apply = apply;
            s_Running.Add(this);
        }

        public Tweener SetEase(Ease ease) { m_Ease = ease; return this; }

        public Tweener SetUpdate(bool isIndependentUpdate) { m_Unscaled = isIndependentUpdate; return this; }

        public Tweener OnComplete(TweenCallback action) { m_OnComplete = action; return this; }

        void Tick()
        {
            if (m_Target == null) { s_Running.Remove(this); return; }
            if (!m_Started) { m_Started = true; m_Begin(); }
            m_Elapsed += m_Unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
            float t = m_Duration <= 0 ? 1 : Math.Min(1, m_Elapsed / m_Duration);
            m_Apply(Evaluate(t));
            if (t < 1) return;
            s_Running.Remove(this);
            m_OnComplete?.Invoke();
        }

        float Evaluate(float t)
        {
            float u = 1 - t;
            switch (m_Ease)
            {
                case Ease.OutCubic: return 1 - u * u * u;
                case Ease.OutCirc: return (float)Math.Sqrt(1 - u * u);
                default: return 1 - u * u;
            }
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// DOTween's DOMove also takes an optional snapping flag, left out here.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = default;
            return new Tweener(target, duration, () => start = target.position, t => target.position = Vector3.LerpUnclamped(start, endValue, t));
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            float start = 0;
            return new Tweener(target, duration, () => start = target.localPosition.y, t =>
            {
                var p = target.localPosition;
                target.localPosition = new Vector3(p.x, start + (endValue - start) * t, p.z);
            });
        }

        /// <summary>Fast turns to the given angles; WorldAxisAdd adds them about the world axes.</summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Quaternion start = default;
            return new Tweener(target, duration, () => start = target.rotation, t =>
            {
                if (mode == RotateMode.WorldAxisAdd)
                    target.rotation = Quaternion.AngleAxis(endValue.y * t, Vector3.up) * Quaternion.AngleAxis(endValue.x * t, Vector3.right)
                        * Quaternion.AngleAxis(endValue.z * t, Vector3.forward) * start;
                else
                    target.rotation = Quaternion.Slerp(start, Quaternion.Euler(endValue), t);
            });
        }

        public static Tweener DOFieldOfView(this Camera target, float endValue, float duration)
        {
            float start = 0;
            return new Tweener(target, duration, () => start = target.fieldOfView, t => target.fieldOfView = start + (endValue - start) * t);
        }
    }
}
