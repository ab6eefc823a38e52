// Stand-in-only: the event-system part of EngineHost (find, click, hover, drag and list UI objects).
using System;
using System.Collections.Generic;
using System.Text;
using TMPro;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static partial class EngineHost
    {
        private static GameObject hovered;

        // "path#n" picks the n-th active object whose path ends with path (same-named siblings).
        public static GameObject FindPath(string path)
        {
            path = path.Trim().TrimStart('/');
            int k = path.LastIndexOf('#'), skip = 0;
            if (k > 0 && int.TryParse(path.Substring(k + 1), out skip)) path = path.Substring(0, k);
            if (skip > 1) return FindAll(path, skip);
            int cut = path.IndexOf('/');
            string first = cut < 0 ? path : path.Substring(0, cut);
            foreach (GameObject root in RootObjects())
            {
                Transform t = root.name != first ? null : cut < 0 ? root.transform : root.transform.Find(path.Substring(cut + 1));
                if (t != null) return t.gameObject;
            }
            foreach (GameObject root in RootObjects())
            {
                GameObject g = FindEnding(root.transform, "", path);
                if (g != null) return g;
            }
            return null;
        }

        private static GameObject FindAll(string path, int n)
        {
            List<GameObject> found = new List<GameObject>();
            foreach (GameObject root in RootObjects())
                foreach (GameObject g in root.Walk(false))
                {
                    string p = g.name;
                    for (Transform t = g.transform.parent; t != null; t = t.parent) p = t.name + "/" + p;
                    if (p == path || p.EndsWith("/" + path)) found.Add(g);
                }
            return found.Count >= n ? found[n - 1] : null;
        }

        private static GameObject FindEnding(Transform t, string parent, string path)
        {
            if (!t.gameObject.activeInHierarchy) return null;
            string p = parent.Length == 0 ? t.name : parent + "/" + t.name;
            if (p == path || p.EndsWith("/" + path)) return t.gameObject;
            for (int i = 0; i < t.childCount; i++)
            {
                GameObject g = FindEnding(t.GetChild(i), p, path);
                if (g != null) return g;
            }
            return null;
        }

        // Pointer down, up and click as Unity's input module sends them: down and click go to the
        // nearest object (it or a parent) with such a handler; click only if that is the pressed one.
        public static bool Click(string path)
        {
            GameObject go = PointAt(path, out PointerEventData data);
            if (go == null) return false;
            GameObject press = Nearest<IPointerDownHandler>(go), clickable = Nearest<IPointerClickHandler>(go);
            int n = Send<IPointerDownHandler>(press, h => h.OnPointerDown(data));
            if (press == null) press = clickable;
            n += Send<IPointerUpHandler>(press, h => h.OnPointerUp(data));
            if (press == clickable) n += Send<IPointerClickHandler>(press, h => h.OnPointerClick(data));
            return n > 0;
        }

        private static GameObject pressed;
        private static PointerEventData pressData;

        // Pointer down on an object that stays pressed (a long press) until PointerUp.
        public static bool PointerDown(string path)
        {
            GameObject go = PointAt(path, out pressData);
            pressed = go == null ? null : Nearest<IPointerDownHandler>(go);
            return Send<IPointerDownHandler>(pressed, h => h.OnPointerDown(pressData)) > 0;
        }

        public static bool PointerUp()
        {
            GameObject go = pressed;
            pressed = null;
            // Only pointer up is sent, with no click, unlike Unity, which also clicks the pressed
            // object when the release is over that object's click handler.
            return Send<IPointerUpHandler>(go, h => h.OnPointerUp(pressData)) > 0;
        }

        // Exit goes to the last hovered object and its parents, enter to the new one and its parents,
        // both up to (not including) their common parent.
        public static bool Hover(string path)
        {
            GameObject go = PointAt(path, out PointerEventData data);
            if (go == null) return false;
            GameObject old = hovered;
            hovered = go;
            Transform common = null;
            for (Transform a = old != null ? old.transform : null; a != null && common == null; a = a.parent)
                for (Transform b = go.transform; b != null; b = b.parent)
                    if (a == b) { common = a; break; }
            for (Transform a = old != null ? old.transform : null; a != null && a != common; a = a.parent)
                Send<IPointerExitHandler>(a.gameObject, h => h.OnPointerExit(data));
            int n = 0;
            for (Transform b = go.transform; b != null && b != common; b = b.parent)
                n += Send<IPointerEnterHandler>(b.gameObject, h => h.OnPointerEnter(data));
            return n > 0 || common == go.transform;
        }

        // Press, begin drag, ten moves of (dx, dy)/10 with drag events, end drag and release.
        public static bool Drag(string path, float dx, float dy)
        {
            GameObject go = PointAt(path, out PointerEventData data);
            if (go == null) return false;
            GameObject press = Nearest<IPointerDownHandler>(go), drag = Nearest<IDragHandler>(go);
            int n = Send<IPointerDownHandler>(press, h => h.OnPointerDown(data));
            // Begin drag is sent before any move and with no drag threshold, unlike Unity, which
            // sends it once the pointer has moved past the event system's threshold.
            n += Send<IBeginDragHandler>(drag, h => h.OnBeginDrag(data));
            if (press != drag) Send<IPointerUpHandler>(press, h => h.OnPointerUp(data));
            data.delta = new Vector2(dx, dy) / 10;
            for (int i = 0; i < 10; i++)
            {
                data.position += data.delta;
                SetMousePosition(data.position);
                n += Send<IDragHandler>(drag, h => h.OnDrag(data));
            }
            data.delta = Vector2.zero;
            if (press == drag) Send<IPointerUpHandler>(press, h => h.OnPointerUp(data));
            Send<IEndDragHandler>(drag, h => h.OnEndDrag(data));
            return n > 0;
        }

        public static string ListActive()
        {
            StringBuilder sb = new StringBuilder();
            foreach (GameObject root in RootObjects())
                if (root.activeInHierarchy && root.GetComponentInChildren<Canvas>() != null) List(root.transform, 0, sb);
            return sb.ToString();
        }

        private static void List(Transform t, int depth, StringBuilder sb)
        {
            if (!t.gameObject.activeInHierarchy) return;
            sb.Append(' ', depth * 2).Append(t.name);
            TMP_Text tmp = t.GetComponent<TMP_Text>();
            Text text = t.GetComponent<Text>();
            string s = tmp != null ? tmp.text : text != null ? text.text : null;
            if (!string.IsNullOrEmpty(s)) sb.Append(" \"").Append(s.Replace("\n", "\\n")).Append('"');
            Selectable sel = t.GetComponent<Selectable>();
            if (sel is Button) sb.Append(" [button]");
            else if (sel is Toggle toggle) sb.Append(toggle.isOn ? " [toggle:on]" : " [toggle:off]");
            else if (sel is Slider slider) sb.Append(" [slider=").Append(slider.value).Append(']');
            else if (sel is TMP_Dropdown dropdown) sb.Append(" [dropdown=").Append(dropdown.value).Append(']');
            if (sel != null && !sel.IsInteractable()) sb.Append(" [off]");
            sb.Append('\n');
            for (int i = 0; i < t.childCount; i++) List(t.GetChild(i), depth + 1, sb);
        }

        private static GameObject PointAt(string path, out PointerEventData data)
        {
            // The found object gets the events directly, without a raycast, so a graphic covering
            // it or its own lack of a raycast target does not stop them, unlike Unity's input
            // module, which sends them to the topmost raycast hit.
            GameObject go = FindPath(path);
            data = null;
            if (go == null || !go.activeInHierarchy) return null;
            Vector2 c = RectTransformUtility.ScreenRect(go.transform).center;
            SetMousePosition(c);
            data = new PointerEventData(EventSystem.current) { position = c, pressPosition = c };
            return go;
        }

        private static List<T> Handlers<T>(GameObject go) where T : class
        {
            List<T> list = new List<T>();
            if (go != null)
                foreach (Component c in go.GetComponents<Component>())
                    if (c is T h && (!(c is Behaviour b) || b.isActiveAndEnabled)) list.Add(h);
            return list;
        }

        private static GameObject Nearest<T>(GameObject go) where T : class
        {
            for (Transform t = go.transform; t != null; t = t.parent)
                if (Handlers<T>(t.gameObject).Count > 0) return t.gameObject;
            return null;
        }

        // Runs the handlers like Unity's ExecuteEvents: an exception is logged and the rest still run.
        // Counts the handlers reached, not counting controls that are switched off.
        private static int Send<T>(GameObject go, Action<T> call) where T : class
        {
            int n = 0;
            foreach (T h in Handlers<T>(go))
            {
                try { call(h); }
                catch (Exception e) { Debug.LogException(e); }
                if (!(h is Selectable s) || s.IsInteractable()) n++;
            }
            return n;
        }
    }
}
