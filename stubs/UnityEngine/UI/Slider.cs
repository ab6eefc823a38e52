// Stand-in for Unity's UnityEngine.UI.Slider (value between min and max, set by code or by dragging).
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Lacks Unity's direction, normalizedValue and SetValueWithoutNotify members.
    /// </summary>
    public class Slider : Selectable, IDragHandler
    {
        public class SliderEvent : UnityEvent<float> { }

        public SliderEvent onValueChanged = new SliderEvent();
        public float minValue;
        public float maxValue = 1;
        public bool wholeNumbers;
        private float m_Value;

        public float value
        {
            get => wholeNumbers ? Mathf.Round(m_Value) : m_Value;
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (wholeNumbers) v = Mathf.Round(v);
                if (v == m_Value) return;
                m_Value = v;
                onValueChanged.Invoke(v);
            }
        }

        public override void OnPointerDown(PointerEventData eventData) { Follow(eventData); }
        public void OnDrag(PointerEventData eventData) { Follow(eventData); }

        // Left to right along the slider's own rectangle.
        private void Follow(PointerEventData eventData)
        {
            Rect r = RectTransformUtility.ScreenRect(transform);
            if (Usable && r.width > 0) value = Mathf.Lerp(minValue, maxValue, (eventData.position.x - r.x) / r.width);
        }
    }
}
