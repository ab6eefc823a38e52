// Stand-in for Unity's main-thread SynchronizationContext: await continuations run during the frame loop.
using System;
using System.Collections.Generic;
using System.Threading;

namespace UnityEngine
{
    internal sealed class FrameSyncContext : SynchronizationContext
    {
        internal static readonly FrameSyncContext Instance = new FrameSyncContext();
        readonly Queue<(SendOrPostCallback, object)> m_Queue = new Queue<(SendOrPostCallback, object)>();

        // Runs engine work with this context current, so awaits inside it resume in the frame loop.
        internal static void Within(Action action)
        {
            var old = Current;
            if (old == Instance) { action(); return; }
            SetSynchronizationContext(Instance);
            try { action(); }
            finally { SetSynchronizationContext(old); }
        }

        public override void Post(SendOrPostCallback d, object state)
        {
            lock (m_Queue) m_Queue.Enqueue((d, state));
        }

        public override void Send(SendOrPostCallback d, object state) => d(state);

        internal void Run()
        {
            int n;
            lock (m_Queue) n = m_Queue.Count;
            for (int i = 0; i < n; i++)
            {
                (SendOrPostCallback d, object s) item;
                lock (m_Queue) item = m_Queue.Dequeue();
                try { item.d(item.s); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }
    }
}
