// Stand-in for Unity's UnityEngine.MonoBehaviour (script base: coroutines, Invoke, print).
using System;
using System.Collections;

namespace UnityEngine
{
    /// <summary>
    /// Lacks Unity's InvokeRepeating and the StartCoroutine and StopCoroutine overloads that take a
    /// method name.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) { Debug.LogError("StartCoroutine: routine is null"); return null; }
            if (!gameObject.activeInHierarchy || m_Dying || m_Destroyed)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{name}' is inactive!");
                return null;
            }
            var c = new Coroutine(this, routine);
            EngineHost.s_Coroutines.Add(c);
            c.Advance();
            return c;
        }

        public void StopCoroutine(Coroutine routine) => routine?.Stop();

        public void StopAllCoroutines()
        {
            foreach (var c in EngineHost.s_Coroutines.ToArray()) if (c.m_Owner == this) c.Stop();
        }

        public void Invoke(string methodName, float time) => EngineHost.s_Invokes.Add(new EngineHost.PendingInvoke(this, methodName, Time.time + time));
        public void CancelInvoke(string methodName) => EngineHost.s_Invokes.RemoveAll(i => i.Owner == this && i.Method == methodName);
        public bool IsInvoking(string methodName) => EngineHost.s_Invokes.Exists(i => i.Owner == this && i.Method == methodName);

        public static void print(object message) => Debug.Log(message);
    }
}
