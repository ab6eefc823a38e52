// Stand-in for Unity's coroutine types (YieldInstruction, Coroutine, WaitForSeconds, AsyncOperation, ...).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_Owner;
        readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal bool m_Done;
        object m_Wait;
        int m_Frame;
        float m_Until;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { m_Owner = owner; m_Stack.Push(routine); }

        internal void Stop() { m_Done = true; EngineHost.s_Coroutines.Remove(this); }

        internal void Step(bool endOfFrame)
        {
            if (m_Done) return;
            if (!Object.Alive(m_Owner) || !m_Owner.gameObject.activeInHierarchy) { Stop(); return; }
            bool ready;
            switch (m_Wait)
            {
                case WaitForEndOfFrame _: ready = endOfFrame; break;
                case WaitForSeconds _: ready = !endOfFrame && Time.time >= m_Until; break;
                case Coroutine c: ready = !endOfFrame && c.m_Done; break;
                case AsyncOperation op: ready = !endOfFrame && op.isDone; break;
                default: ready = !endOfFrame; break;
            }
            if (ready && Time.frameCount > m_Frame) Advance();
        }

        internal void Advance() => FrameSyncContext.Within(Run);

        void Run()
        {
            m_Wait = null;
            while (m_Stack.Count > 0)
            {
                var e = m_Stack.Peek();
                bool moved;
                try { moved = e.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); break; }
                if (m_Done) return;
                if (!moved) { m_Stack.Pop(); continue; }
                object y = e.Current;
                if (y is IEnumerator inner) { m_Stack.Push(inner); continue; }
                m_Wait = y;
                m_Frame = y is WaitForEndOfFrame ? Time.frameCount - 1 : Time.frameCount;
                if (y is WaitForSeconds w) m_Until = Time.time + w.m_Seconds;
                return;
            }
            Stop();
            foreach (var c in EngineHost.s_Coroutines.ToArray()) if (c.m_Wait == this) c.Advance();
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float m_Seconds;
        float m_Until = -1;
        public WaitForSecondsRealtime(float time) { m_Seconds = time; }
        public override bool keepWaiting
        {
            get
            {
                if (m_Until < 0) m_Until = Time.realtimeSinceStartup + m_Seconds;
                if (Time.realtimeSinceStartup < m_Until) return true;
                m_Until = -1;
                return false;
            }
        }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> m_Predicate;
        public WaitWhile(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting => m_Predicate();
    }

    // Other stand-ins subclass this and call Complete() when their work is finished.
    public class AsyncOperation : YieldInstruction
    {
        Action<AsyncOperation> m_Completed;
        public bool isDone { get; private set; }
        public event Action<AsyncOperation> completed
        {
            add { if (isDone) value(this); else m_Completed += value; }
            remove { m_Completed -= value; }
        }
        internal void Complete()
        {
            if (isDone) return;
            isDone = true;
            m_Completed?.Invoke(this);
        }
    }
}
