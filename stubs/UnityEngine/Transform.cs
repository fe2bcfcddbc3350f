// Stand-in for the engine's Transform and RectTransform: a parent/child tree with local position,
// rotation and scale; world values are composed up the parent chain.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();
        Vector3 m_LocalPosition;
        Quaternion m_LocalRotation = Quaternion.identity;
        Vector3 m_LocalScale = Vector3.one;

        internal void CopyLocal(Transform other)
        {
            m_LocalPosition = other.m_LocalPosition;
            m_LocalRotation = other.m_LocalRotation;
            m_LocalScale = other.m_LocalScale;
            if (other is RectTransform r && this is RectTransform me)
            {
                me.sizeDelta = r.sizeDelta; me.anchorMin = r.anchorMin; me.anchorMax = r.anchorMax;
            }
        }

        /// <summary>Takes the place of another transform in the tree.</summary>
        internal void CopyFrom(Transform other)
        {
            CopyLocal(other);
            m_Parent = other.m_Parent;
            if (m_Parent != null) m_Parent.m_Children[m_Parent.m_Children.IndexOf(other)] = this;
            m_Children.AddRange(other.m_Children);
            foreach (var c in m_Children) c.m_Parent = this;
        }

        public Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }

        /// <summary>An all-zero quaternion is taken as identity.</summary>
        public Quaternion localRotation
        {
            get => m_LocalRotation;
            set => m_LocalRotation = value.x == 0 && value.y == 0 && value.z == 0 && value.w == 0 ? Quaternion.identity : value;
        }

        public Vector3 localScale { get => m_LocalScale; set => m_LocalScale = value; }

        public Vector3 lossyScale => m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale);

        public Vector3 position
        {
            get => m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition);
            set => m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation;
            set
            {
                var q = value.x == 0 && value.y == 0 && value.z == 0 && value.w == 0 ? Quaternion.identity : value;
                m_LocalRotation = m_Parent == null ? q : Quaternion.Inverse(m_Parent.rotation) * q;
            }
        }

        public Vector3 eulerAngles { set => rotation = Quaternion.Euler(value); }

        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var local = Quaternion.Inverse(rotation) * (p - position);
            var s = lossyScale;
            return new Vector3(s.x == 0 ? 0 : local.x / s.x, s.y == 0 ? 0 : local.y / s.y, s.z == 0 ? 0 : local.z / s.z);
        }

        public Transform parent { get => m_Parent; set => SetParent(value); }

        public void SetParent(Transform newParent) => SetParent(newParent, true);

        /// <summary>With worldPositionStays the object keeps its world position, rotation and scale.</summary>
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (newParent == m_Parent) return;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            bool wasRoot = m_Parent == null;
            if (m_Parent != null) m_Parent.m_Children.Remove(this);
            m_Parent = newParent;
            if (newParent != null) newParent.m_Children.Add(this);
            if (wasRoot && newParent != null) Engine.RemoveRoot(gameObject);
            if (!wasRoot && newParent == null && !gameObject.m_IsAsset) Engine.AddRoot(gameObject);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                var ps = newParent == null ? Vector3.one : newParent.lossyScale;
                m_LocalScale = new Vector3(ps.x == 0 ? 0 : scale.x / ps.x, ps.y == 0 ? 0 : scale.y / ps.y, ps.z == 0 ? 0 : scale.z / ps.z);
            }
            if (!gameObject.m_IsAsset) Engine.RefreshTree(gameObject);
        }

        public int childCount => m_Children.Count;

        public Transform GetChild(int index) => m_Children[index];

        /// <summary>Finds a descendant by a slash-separated path of child names, inactive ones included.</summary>
        public Transform Find(string path)
        {
            var t = this;
            foreach (var part in path.Split('/'))
            {
                t = t.m_Children.Find(c => c.gameObject.name == part && !c.m_Destroyed);
                if (t == null) return null;
            }
            return t;
        }

        public IEnumerator GetEnumerator() => m_Children.ToArray().GetEnumerator();
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// Maps straight to localPosition and ignores anchors and pivot, whereas in Unity
        /// anchoredPosition is measured from the anchor reference point and depends on the pivot,
        /// so it usually differs from localPosition.
        /// </summary>
        public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
        public Vector2 sizeDelta { get; set; }
        public Vector2 anchorMin { get; set; }
        public Vector2 anchorMax { get; set; } = Vector2.one;
    }
}
