// Stand-in for Unity's UnityEngine.UI.ScrollRect (scroll view: normalized position moved by code or by dragging).
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Lacks Unity's inertia, elasticity, movementType and verticalNormalizedPosition, so a drag
    /// moves the content directly by the pointer's delta.
    /// </summary>
    public class ScrollRect : MonoBehaviour, IDragHandler
    {
        public class ScrollRectEvent : UnityEvent<Vector2> { }

        public RectTransform content;
        public bool horizontal = true;
        public bool vertical = true;
        public ScrollRectEvent onValueChanged = new ScrollRectEvent();
        private Vector2 m_Position = new Vector2(0, 1);

        public float horizontalNormalizedPosition { get => m_Position.x; set => SetPosition(new Vector2(value, m_Position.y)); }

        // How far the content can move on screen: its size beyond the view's.
        private Vector2 Range => content == null ? Vector2.zero : RectTransformUtility.ScreenRect(content).size - RectTransformUtility.ScreenRect(transform).size;

        private void SetPosition(Vector2 p)
        {
            p = new Vector2(Mathf.Clamp01(p.x), Mathf.Clamp01(p.y));
            if (p == m_Position) return;
            m_Position = p;
            Vector2 range = Range;
            if (content != null && (range.x > 0 || range.y > 0))
            {
                Vector2 a = content.anchoredPosition;
                Vector3 s = content.parent != null ? content.parent.lossyScale : Vector3.one;
                if (range.x > 0) a.x = -p.x * range.x / s.x;
                if (range.y > 0) a.y = (1 - p.y) * range.y / s.y;
                content.anchoredPosition = a;
            }
            onValueChanged.Invoke(p);
        }

        public void OnDrag(PointerEventData eventData)
        {
            Vector2 range = Range, d = eventData.delta;
            SetPosition(m_Position - new Vector2(horizontal && range.x > 0 ? d.x / range.x : 0, vertical && range.y > 0 ? d.y / range.y : 0));
        }
    }
}
