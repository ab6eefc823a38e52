// Stand-in for Unity's UnityEngine.Input (keys, mouse buttons, mouse position, axes; fed by EngineHost).
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        internal static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>(), s_Down = new HashSet<KeyCode>(), s_Up = new HashSet<KeyCode>();
        internal static Vector3 s_MousePosition;

        public static Vector3 mousePosition => s_MousePosition;
        public static bool anyKeyDown => s_Down.Count > 0;
        public static bool GetKey(KeyCode key) => s_Held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => s_Down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => s_Up.Contains(key);
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);

        public static float GetAxis(string axisName)
        {
            // Axis values jump straight to -1, 0 or 1, while Unity's default Horizontal and
            // Vertical axes ramp toward them over time, and GetAxisRaw gives the unsmoothed value.
            float Pair(KeyCode neg1, KeyCode neg2, KeyCode pos1, KeyCode pos2) =>
                (GetKey(pos1) || GetKey(pos2) ? 1f : 0f) - (GetKey(neg1) || GetKey(neg2) ? 1f : 0f);
            switch (axisName)
            {
                case "Horizontal": return Pair(KeyCode.LeftArrow, KeyCode.A, KeyCode.RightArrow, KeyCode.D);
                case "Vertical": return Pair(KeyCode.DownArrow, KeyCode.S, KeyCode.UpArrow, KeyCode.W);
                default: throw new System.ArgumentException($"Input Axis {axisName} is not setup.");
            }
        }

        internal static void Press(KeyCode k) { if (s_Held.Add(k)) s_Down.Add(k); }
        internal static void Release(KeyCode k) { if (s_Held.Remove(k)) s_Up.Add(k); }
        internal static void EndFrame() { s_Down.Clear(); s_Up.Clear(); }
    }
}
