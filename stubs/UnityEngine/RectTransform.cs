// Stand-in for Unity's UnityEngine.RectTransform (UI layout rectangle: anchors, pivot, anchoredPosition, sizeDelta).
namespace UnityEngine
{
    /// <summary>
    /// Lacks Unity's offsetMin, offsetMax, GetWorldCorners and SetSizeWithCurrentAnchors members.
    /// </summary>
    public sealed class RectTransform : Transform
    {
        internal RectTransform() { }

        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchoredPosition { get; set; }
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);

        public Rect rect
        {
            get
            {
                Vector2 size = sizeDelta + Vector2.Scale(ParentSize(), anchorMax - anchorMin);
                return new Rect(-Vector2.Scale(pivot, size), size);
            }
        }

        Vector2 ParentSize() => m_Parent is RectTransform p ? p.rect.size : Vector2.zero;

        // Offset from the parent's pivot to this rectangle's anchor reference point.
        Vector2 AnchorOffset()
        {
            if (!(m_Parent is RectTransform p)) return Vector2.zero;
            Rect pr = p.rect;
            return pr.min + Vector2.Scale(pr.size, anchorMin + Vector2.Scale(anchorMax - anchorMin, pivot));
        }

        public override Vector3 localPosition
        {
            get { Vector2 v = anchoredPosition + AnchorOffset(); return new Vector3(v.x, v.y, m_LocalPosition.z); }
            set { anchoredPosition = (Vector2)value - AnchorOffset(); m_LocalPosition.z = value.z; }
        }

        internal override void CopyFrom(Transform src)
        {
            base.CopyFrom(src);
            if (src is RectTransform r)
            {
                anchorMin = r.anchorMin; anchorMax = r.anchorMax; pivot = r.pivot;
                anchoredPosition = r.anchoredPosition; sizeDelta = r.sizeDelta;
            }
            else anchoredPosition = src.m_LocalPosition;
        }
    }
}
