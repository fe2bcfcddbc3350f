// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour and
// MonoBehaviour. No renderer; the lifecycle messages run as the engine runs them (see Engine.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    public class Object
    {
        internal bool m_Destroyed;
        string m_Name;
        public virtual string name { get => m_Name; set => m_Name = value; }

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.m_Destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);
        public override int GetHashCode() => base.GetHashCode();
        /// <summary>
        /// Gives the name alone, whereas Unity's ToString adds the type in parentheses, as in "Cube
        /// (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() => name;

        /// <summary>Assets (materials, textures) are copied as they are; a GameObject or component is deep-copied with its hierarchy.</summary>
        internal virtual Object CloneAsset()
        {
            var copy = (Object)MemberwiseClone();
            copy.name = name + "(Clone)";
            return copy;
        }

        public static Object Instantiate(Object original)
        {
            if (original is GameObject go) return Prefab.Clone(go, null);
            if (original is Component c)
            {
                var copy = Prefab.Clone(c.gameObject, null);
                return copy.GetComponent(c.GetType());
            }
            return original.CloneAsset();
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
        {
            var go = original as GameObject ?? ((Component)original).gameObject;
            var copy = Prefab.Clone(go, parent, position, rotation);
            return original is Component c ? copy.GetComponent(c.GetType()) : copy;
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);

        /// <summary>Deferred to the end of the frame, as the engine does.</summary>
        public static void Destroy(Object obj)
        {
            if (!IsNull(obj)) Engine.QueueDestroy(obj);
        }
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;
        public GameObject gameObject => m_GameObject;
        public Transform transform => m_GameObject.transform;
        public override string name { get => m_GameObject.name; set => m_GameObject.name = value; }
        public T GetComponent<T>() => m_GameObject.GetComponent<T>();
        public Component GetComponent(Type type) => m_GameObject.GetComponent(type);
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Running follows only the object's active state: this stub has no enabled flag, so a
        /// single script cannot be switched off the way Unity's Behaviour.enabled allows.
        /// </summary>
        internal bool m_Awoken, m_Running, m_Started;

        /// <summary>Awake once the object is active, OnEnable/OnDisable as it starts or stops running.</summary>
        internal void Refresh()
        {
            if (Engine.s_Loading || m_Destroyed) return;
            bool active = m_GameObject.activeInHierarchy && !m_GameObject.m_IsAsset;
            if (active && !m_Awoken)
            {
                m_Awoken = true;
                Engine.Send(this, "Awake");
                if (m_Destroyed || !m_GameObject.activeInHierarchy) return;
            }
            if (active && !m_Running)
            {
                m_Running = true;
                Engine.Send(this, "OnEnable");
            }
            else if (!active && m_Running)
            {
                m_Running = false;
                Engine.Send(this, "OnDisable");
                if (this is MonoBehaviour mb) mb.StopAllCoroutines();
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// Starts even when the object is inactive, whereas Unity refuses and logs an error that
        /// the coroutine could not be started because the game object is inactive.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

        public Coroutine StartCoroutine(string methodName)
        {
            var m = Engine.FindMethod(GetType(), methodName, 0);
            return StartCoroutine((IEnumerator)m.Invoke(this, null));
        }

        public void StopAllCoroutines() => Engine.StopCoroutines(this);

        public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time);

        public void CancelInvoke() => Engine.CancelInvokes(this);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        internal bool m_IsAsset;
        /// <summary>
        /// Any string is accepted, whereas Unity throws when a tag is not defined in the project's
        /// tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false) { }

        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (var t in components) AddComponent(t);
        }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            m_IsAsset = asset;
            m_Transform = new Transform();
            Attach(m_Transform);
            if (!asset) Engine.AddRoot(this);
        }

        public Transform transform => m_Transform;
        public GameObject gameObject => this;
        public bool activeSelf => m_ActiveSelf;
        public bool activeInHierarchy => m_ActiveSelf && (m_Transform.parent == null || m_Transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            m_ActiveSelf = value;
            Engine.RefreshTree(this);
        }

        internal void Attach(Component c)
        {
            c.m_GameObject = this;
            m_Components.Add(c);
            if (!m_IsAsset) Engine.Register(c);
        }

        /// <summary>Swaps the plain Transform for a RectTransform, keeping its place in the hierarchy.</summary>
        internal void UseRectTransform()
        {
            if (m_Transform is RectTransform) return;
            var rect = new RectTransform();
            rect.CopyFrom(m_Transform);
            m_Components[m_Components.IndexOf(m_Transform)] = rect;
            rect.m_GameObject = this;
            m_Transform = rect;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform)) { UseRectTransform(); return m_Transform; }
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (c is Behaviour b) b.Refresh();
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in m_Components)
                if (c is T t && !c.m_Destroyed) return t;
            return default;
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in m_Components)
                if (type.IsInstanceOfType(c) && !c.m_Destroyed) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (var c in m_Components)
                if (c is T t && !c.m_Destroyed) list.Add(t);
            return list.ToArray();
        }

        internal IEnumerable<GameObject> SelfAndDescendants()
        {
            yield return this;
            foreach (var child in m_Transform.m_Children.ToArray())
                foreach (var go in child.gameObject.SelfAndDescendants())
                    yield return go;
        }
    }
}
