// Stand-in for Unity's UnityEngine.GameObject (components, activation, tag/layer, Find).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true, m_IsAsset, m_Dying;
        internal List<Action<GameObject>> m_OnInstantiate;

        public GameObject(string name) : this(name, false, false) { }

        internal GameObject(string name, bool asset, bool rect)
        {
            this.name = name;
            m_IsAsset = asset;
            AttachTransform(rect ? new RectTransform() : new Transform());
            if (!asset) EngineHost.s_Roots.Add(transform);
        }

        internal void AttachTransform(Transform t)
        {
            t.m_GameObject = this;
            if (m_Components.Count == 0) m_Components.Add(t); else m_Components[0] = t;
        }

        public Transform transform => (Transform)m_Components[0];
        public GameObject gameObject => this;
        public bool activeSelf => m_ActiveSelf;
        public bool activeInHierarchy
        {
            get
            {
                if (!m_ActiveSelf || m_Dying || m_Destroyed) return false;
                var p = transform.m_Parent;
                return p == null ? !m_IsAsset : p.gameObject.activeInHierarchy;
            }
        }
        /// <summary>
        /// Any string is accepted here, while Unity throws when the tag is not defined in the tag
        /// manager.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any value is stored here, while Unity logs an error and keeps the old layer for values
        /// outside 0 to 31.
        /// </summary>
        public int layer { get; set; }
        public bool CompareTag(string tag) => this.tag == tag;

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value || m_Destroyed) return;
            bool before = activeInHierarchy;
            m_ActiveSelf = value;
            if (before != activeInHierarchy) EngineHost.HierarchyChanged(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform) && !(transform is RectTransform)) return transform.ConvertTo(new RectTransform());
                return null;
            }
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (r.m_Required != null && GetComponent(r.m_Required) == null) AddComponent(r.m_Required);
            var saved = Component.s_Owner;
            Component c;
            try
            {
                Component.s_Owner = this;
                c = (Component)Activator.CreateInstance(type, true);
            }
            finally { Component.s_Owner = saved; }
            c.m_GameObject = this;
            m_Components.Add(c);
            Cloner.InitSerialized(c);
            if (c is Behaviour b)
            {
                EngineHost.s_Behaviours.Add(b);
                b.Wake();
                b.Refresh();
            }
            return c;
        }

        static bool Alive(Component c) => !c.m_Destroyed && !(c is Behaviour b && b.m_Dying);

        public T GetComponent<T>() => GetComponents<T>().FirstOrDefault();
        public Component GetComponent(Type type) => m_Components.FirstOrDefault(c => Alive(c) && type.IsInstanceOfType(c));
        public T[] GetComponents<T>() => m_Components.Where(Alive).OfType<T>().ToArray();

        internal IEnumerable<GameObject> Walk(bool includeInactive)
        {
            if (!includeInactive && !(m_IsAsset ? m_ActiveSelf : activeInHierarchy)) yield break;
            yield return this;
            foreach (var t in transform.m_Children.ToArray())
                foreach (var g in t.gameObject.Walk(includeInactive)) yield return g;
        }

        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Walk(includeInactive).SelectMany(g => g.GetComponents<T>()).ToArray();

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.m_Parent)
                if (t.gameObject.activeInHierarchy || t.gameObject == this)
                {
                    var c = t.gameObject.GetComponent<T>();
                    if (c != null) return c;
                }
            return default;
        }

        public static GameObject Find(string name)
        {
            bool rooted = name.StartsWith("/");
            var parts = name.TrimStart('/').Split('/');
            var starts = rooted ? EngineHost.s_Roots.Select(t => t.gameObject) : EngineHost.AllObjects(false);
            foreach (var g in starts.ToArray())
            {
                if (g.name != parts[0] || !g.activeInHierarchy) continue;
                var t = parts.Length == 1 ? g.transform : g.transform.Find(string.Join("/", parts.Skip(1)));
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag) => EngineHost.AllObjects(false).FirstOrDefault(g => g.tag == tag);
    }
}
