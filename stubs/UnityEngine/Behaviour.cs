// Stand-in for Unity's UnityEngine.Behaviour (a component that can be enabled; runs the engine messages).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Behaviour : Component
    {
        internal bool m_Enabled = true;
        internal bool m_Running, m_Awoken, m_Started, m_Dying;

        public bool enabled
        {
            get => m_Enabled;
            set { if (m_Enabled == value) return; m_Enabled = value; Refresh(); }
        }
        public bool isActiveAndEnabled => m_Running;

        internal void Wake()
        {
            if (m_Awoken || m_Dying || m_Destroyed || !gameObject.activeInHierarchy) return;
            m_Awoken = true;
            Send("Awake");
        }

        bool ShouldRun() => m_Enabled && !m_Dying && !m_Destroyed && gameObject.activeInHierarchy;

        internal void Refresh()
        {
            bool should = ShouldRun();
            if (should == m_Running) return;
            if (should) { Wake(); if (m_Running || !ShouldRun()) return; }
            m_Running = should;
            Send(should ? "OnEnable" : "OnDisable");
        }

        static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static MethodInfo FindMethod(Type type, string message)
        {
            if (s_Methods.TryGetValue((type, message), out var m)) return m;
            for (Type t = type; t != null && t != typeof(Behaviour) && m == null; t = t.BaseType)
                foreach (var mi in t.GetMethods(All))
                    if (mi.Name == message && mi.GetParameters().Length == 0) { m = mi; break; }
            return s_Methods[(type, message)] = m;
        }

        internal bool HasMessage(string message) => FindMethod(GetType(), message) != null;

        internal object Send(string message)
        {
            var m = FindMethod(GetType(), message);
            if (m == null) return null;
            FrameSyncContext.Ensure();
            try
            {
                object r = m.Invoke(this, null);
                if (r is IEnumerator e && this is MonoBehaviour mb) mb.StartCoroutine(e);
                return r;
            }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex); }
            return null;
        }
    }
}
