// Stand-in for Unity's UnityEngine.Events (UnityAction delegates and UnityEvent runtime listeners).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

    public abstract class UnityEventBase
    {
        [NonSerialized] private List<Delegate> calls = new List<Delegate>();

        protected void Add(Delegate d)
        {
            if (d != null) Calls.Add(d);
        }

        protected void Remove(Delegate d) { Calls.RemoveAll(c => c.Equals(d)); }

        public void RemoveAllListeners() { Calls.Clear(); }

        // The list is copied so listeners may add or remove listeners while the event runs.
        protected Delegate[] Snapshot() { return Calls.ToArray(); }

        private List<Delegate> Calls { get { return calls ?? (calls = new List<Delegate>()); } }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { Add(call); }
        public void RemoveListener(UnityAction call) { Remove(call); }
        /// <summary>
        /// Only listeners added in code run, while Unity also calls persistent listeners set in the
        /// Inspector.
        /// </summary>
        public void Invoke() { foreach (UnityAction a in Snapshot()) a(); }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { Add(call); }
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in Snapshot()) a(arg0); }
    }

    public class UnityEvent<T0, T1, T2> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1, T2> call) { Add(call); }
        public void Invoke(T0 arg0, T1 arg1, T2 arg2) { foreach (UnityAction<T0, T1, T2> a in Snapshot()) a(arg0, arg1, arg2); }
    }
}
