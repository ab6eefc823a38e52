// Stand-in-only host API (core part): runs Unity's frame loop and feeds input; also the scene registry.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static partial class EngineHost
    {
        internal struct PendingInvoke
        {
            public MonoBehaviour Owner; public string Method; public float Time;
            public PendingInvoke(MonoBehaviour owner, string method, float time) { Owner = owner; Method = method; Time = time; }
        }

        internal static readonly List<Transform> s_Roots = new List<Transform>();
        internal static readonly List<Behaviour> s_Behaviours = new List<Behaviour>();
        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        internal static readonly List<PendingInvoke> s_Invokes = new List<PendingInvoke>();
        internal static readonly List<Object> s_PendingDestroy = new List<Object>();

        public static float FrameTime { get; set; } = 1f / 60f;
        public static bool QuitRequested { get; internal set; }

        internal static GameObject[] RootObjects() => s_Roots.Select(t => t.gameObject).ToArray();
        internal static IEnumerable<GameObject> AllObjects(bool includeInactive) => RootObjects().SelectMany(g => g.Walk(includeInactive));

        public static void Tick() => FrameSyncContext.Within(Frame);

        static void Frame()
        {
            // Each frame lasts exactly FrameTime, while Unity's deltaTime follows the real time
            // between frames.
            Time.Advance(FrameTime);
            for (int pass = 0; pass < 10; pass++)
            {
                var starting = s_Behaviours.Where(b => b.m_Running && !b.m_Started).ToArray();
                if (starting.Length == 0) break;
                foreach (var b in starting)
                    if (b.m_Running && !b.m_Started) { b.m_Started = true; b.Send("Start"); }
            }
            // FixedUpdate runs once per frame whenever time runs, unlike Unity, which runs it as
            // many times as fixed timesteps fit into the elapsed time, zero or more per frame.
            if (Time.timeScale > 0) Broadcast("FixedUpdate");
            Broadcast("Update");
            FrameSyncContext.Instance.Run();
            foreach (var inv in s_Invokes.Where(i => i.Time <= Time.time).ToArray())
            {
                s_Invokes.Remove(inv);
                if (!Object.Alive(inv.Owner)) continue;
                if (inv.Owner.HasMessage(inv.Method)) inv.Owner.Send(inv.Method);
                else Debug.LogError($"Trying to Invoke method: {inv.Owner.GetType().Name}.{inv.Method} couldn't be called.");
            }
            foreach (var c in s_Coroutines.ToArray()) c.Step(false);
            Broadcast("LateUpdate");
            FlushDestroy();
            foreach (var c in s_Coroutines.ToArray()) c.Step(true);
            FlushDestroy();
            Input.EndFrame();
        }

        public static void Wait(float seconds)
        {
            int n = (int)Math.Ceiling(seconds / FrameTime - 1e-4);
            for (int i = 0; i < n && !QuitRequested; i++) Tick();
        }

        public static void PressKey(KeyCode key) => Input.Press(key);
        public static void ReleaseKey(KeyCode key) => Input.Release(key);
        public static void SetMousePosition(Vector2 position) => Input.s_MousePosition = position;

        static void Broadcast(string message)
        {
            foreach (var b in s_Behaviours.ToArray())
                if (b.m_Running && b.m_Started) b.Send(message);
        }

        // Runs Awake/OnEnable or OnDisable down a hierarchy whose activeInHierarchy just changed.
        internal static void HierarchyChanged(GameObject go)
        {
            bool active = go.activeInHierarchy;
            foreach (var g in go.Walk(true).ToArray())
            {
                if (active && !g.activeInHierarchy) continue;
                foreach (var b in g.m_Components.OfType<Behaviour>().ToArray())
                {
                    b.Wake();
                    b.Refresh();
                    if (!active && b is MonoBehaviour mb) mb.StopAllCoroutines();
                }
            }
        }

        static void FlushDestroy()
        {
            while (s_PendingDestroy.Count > 0)
            {
                var o = s_PendingDestroy[0];
                s_PendingDestroy.RemoveAt(0);
                DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object o)
        {
            if (!Object.Alive(o)) return;
            if (o is GameObject go)
            {
                var all = go.Walk(true).ToArray();
                foreach (var g in all) g.m_Dying = true;
                foreach (var g in all)
                    foreach (var c in g.m_Components.ToArray()) if (!(c is Transform)) DestroyNow(c);
                go.transform.Siblings()?.Remove(go.transform);
                go.transform.m_Parent = null;
                foreach (var g in all)
                {
                    g.m_Destroyed = true;
                    foreach (var c in g.m_Components) c.m_Destroyed = true;
                }
            }
            else if (o is Transform) Debug.LogError("Destroying the transform component is not permitted.");
            else if (o is Component c)
            {
                if (c is Behaviour b)
                {
                    b.m_Dying = true;
                    b.Refresh();
                    if (b is MonoBehaviour mb) mb.StopAllCoroutines();
                    if (b.m_Awoken) b.Send("OnDestroy");
                    s_Behaviours.Remove(b);
                    s_Invokes.RemoveAll(i => i.Owner == b);
                }
                c.gameObject.m_Components.Remove(c);
                c.m_Destroyed = true;
            }
            else o.m_Destroyed = true;
        }
    }
}
