// Stand-in for Unity's UnityEngine.RectTransformUtility (screen-point tests on UI rectangles).
namespace UnityEngine
{
    // The UI is a screen-space-overlay canvas: world x/y is the screen position and cameras are not used.
    public static class RectTransformUtility
    {
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint) => ScreenRect(rect).Contains(screenPoint);

        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam) => ScreenRect(rect).Contains(screenPoint);

        /// <summary>
        /// Ignores the rectangle's rotation, which Unity's version takes into account by projecting
        /// the point onto the rectangle's plane.
        /// </summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 p = rect.position, s = rect.lossyScale;
            localPoint = Vector2.zero;
            if (s.x == 0 || s.y == 0) return false;
            localPoint = new Vector2((screenPoint.x - p.x) / s.x, (screenPoint.y - p.y) / s.y);
            return true;
        }

        internal static Rect ScreenRect(Transform t)
        {
            Vector3 p = t.position;
            if (!(t is RectTransform rt)) return new Rect(p.x, p.y, 0, 0);
            Rect r = rt.rect;
            Vector3 s = rt.lossyScale;
            float x0 = p.x + r.xMin * s.x, x1 = p.x + r.xMax * s.x, y0 = p.y + r.yMin * s.y, y1 = p.y + r.yMax * s.y;
            return new Rect(Mathf.Min(x0, x1), Mathf.Min(y0, y1), Mathf.Abs(x1 - x0), Mathf.Abs(y1 - y0));
        }
    }
}
