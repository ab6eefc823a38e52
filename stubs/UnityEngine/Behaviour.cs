// Stand-in for Unity's UnityEngine.Behaviour (a component that can be enabled; runs the engine messages).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading;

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

        static readonly Dictionary<(Type, string), Func<Behaviour, object>> s_Methods = new Dictionary<(Type, string), Func<Behaviour, object>>();
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // The most derived parameterless method of that name, any access, compiled once per type.
        static Func<Behaviour, object> FindMethod(Type type, string message)
        {
            if (s_Methods.TryGetValue((type, message), out var f)) return f;
            MethodInfo m = null;
            for (Type t = type; t != null && t != typeof(Behaviour) && m == null; t = t.BaseType)
                m = t.GetMethods(All).FirstOrDefault(mi => mi.Name == message && mi.GetParameters().Length == 0 && !mi.IsGenericMethodDefinition);
            if (m != null)
            {
                var p = Expression.Parameter(typeof(Behaviour));
                Expression call = Expression.Call(Expression.Convert(p, m.DeclaringType), m);
                call = m.ReturnType == typeof(void) ? Expression.Block(call, Expression.Constant(null)) : (Expression)Expression.Convert(call, typeof(object));
                f = Expression.Lambda<Func<Behaviour, object>>(call, p).Compile();
            }
            return s_Methods[(type, message)] = f;
        }

        internal bool HasMessage(string message) => FindMethod(GetType(), message) != null;

        internal void Send(string message)
        {
            var f = FindMethod(GetType(), message);
            if (f == null) return;
            if (SynchronizationContext.Current == FrameSyncContext.Instance) Call(f);
            else FrameSyncContext.Within(() => Call(f));
        }

        void Call(Func<Behaviour, object> f)
        {
            try
            {
                if (f(this) is IEnumerator e && this is MonoBehaviour mb) mb.StartCoroutine(e);
            }
            catch (Exception ex) { Debug.LogException(ex); }
        }
    }
}
