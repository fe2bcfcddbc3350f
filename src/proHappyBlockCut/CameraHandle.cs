/*
 * Moves Camera.main's transform in three ways: instant placement, DOTween moves that report
 * completion through a callback, and a follow mode in which SetCameraPos only stores a target and
 * FixedUpdate eases toward it. m_isFollow is the switch they share. SetCameraPos turns it on,
 * while AnimSetToPos and RemoveAtAll turn it off. The transform is looked up through Camera.main
 * on every call, so the camera tagged main at that moment is the one moved.
 */
using System;
using DG.Tweening;
using UnityEngine;

namespace proHappyBlockCut
{
    /// <summary>
    /// 镜头管理: moves Camera.main, at once, by tween, or by following a target in FixedUpdate.
    /// </summary>
    public class CameraHandle
    {
        private MainMono Com;
        private Vector3 m_v3Target;
        private bool m_isFollow;
        //跟随速度
        private float m_fFollowSpeed = 5f;

        public void SetCom(MainMono com)
        {
            Com = com;
        }

        public void SetCameraPos(Vector3 pos)
        {
            m_v3Target = pos;
            m_isFollow = true;
        }

        public void SetMandatoryCamera(Vector3 pos)
        {
            // The follow target is updated as well, so if follow is still on, the camera stays at
            // pos instead of easing back to an older target.
            m_v3Target = pos;
            __Tran().position = pos;
        }

        public void SetMandatoryCameraRota(Vector3 rota)
        {
            __Tran().eulerAngles = rota;
        }

        public void SetMandatoryCameraLocalPos(Vector3 pos)
        {
            __Tran().localPosition = pos;
        }

        public void AnimSetToPos(Vector3 pos, float time, Action callback)
        {
            // Follow stops first so FixedUpdate's Lerp does not pull against the tween.
            m_isFollow = false;
            __Tran().DOMove(pos, time).OnComplete(() => callback?.Invoke());
        }

        public void AnimSetToPos(Vector3 pos, float time, Vector3 rota, Action callback)
        {
            // The rotation tween runs alongside the move for the same time; only the move tween
            // fires the callback.
            __Tran().DORotate(rota, time);
            AnimSetToPos(pos, time, callback);
        }

        public void AnimSetToPos2(Vector3 pos)
        {
            AnimSetToPos(pos, 0.5f, null);
        }

        public void AnimSetToPos3(Vector3 pos)
        {
            AnimSetToPos(pos, 0.3f, null);
        }

        public void SetFieldOfView(float view, float time)
        {
            Camera.main.DOFieldOfView(view, time);
        }

        public Vector3 GetCameraPos()
        {
            return __Tran().position;
        }

        /// <summary>
        /// Eases toward the target set by SetCameraPos, a share of the distance each physics step.
        /// </summary>
        public void FixedUpdate()
        {
            if (m_isFollow)
            {
                Transform tran = __Tran();
                // The factor is 5 × fixedDeltaTime; with a 0.02 s step that is 0.1, so each step
                // closes a tenth of the remaining gap and the camera nears the target without
                // landing on it exactly.
                tran.position = Vector3.Lerp(tran.position, m_v3Target, m_fFollowSpeed * Time.fixedDeltaTime);
            }
        }

        public void RemoveAtAll()
        {
            m_isFollow = false;
        }

        private Transform __Tran()
        {
            return Camera.main.transform;
        }
    }
}
