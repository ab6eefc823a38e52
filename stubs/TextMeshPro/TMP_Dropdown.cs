// Stand-in for TextMeshPro's TMPro.TMP_Dropdown (option list; a click opens "Dropdown List" with one toggle per option).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Dropdown : Selectable, IPointerClickHandler
    {
        public class OptionData
        {
            public OptionData(string text) { this.text = text; }
            public string text { get; set; }
        }

        public class DropdownEvent : UnityEvent<int> { }

        public TMP_Text captionText;
        public List<OptionData> options = new List<OptionData>();
        public DropdownEvent onValueChanged = new DropdownEvent();
        private int m_Value;
        private GameObject list;

        public int value
        {
            get => m_Value;
            set
            {
                if (value == m_Value || options.Count == 0) return;
                m_Value = Mathf.Clamp(value, 0, options.Count - 1);
                RefreshShownValue();
                onValueChanged.Invoke(m_Value);
            }
        }

        private void Start() { RefreshShownValue(); }

        public void RefreshShownValue()
        {
            if (captionText != null) captionText.text = m_Value < options.Count ? options[m_Value].text : "";
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (Usable && list == null) Show();
        }

        // The list hangs under the dropdown, one row of the dropdown's size per option.
        private void Show()
        {
            Vector2 size = RectTransformUtility.ScreenRect(transform).size;
            int n = options.Count;
            list = NewRect("Dropdown List", transform, new Vector2(0, -(n + 1) * size.y / 2), new Vector2(size.x, n * size.y));
            for (int i = 0; i < n; i++)
            {
                GameObject row = NewRect("Item " + i + ": " + options[i].text, list.transform, new Vector2(0, (n - 1) * size.y / 2 - i * size.y), size);
                row.AddComponent<TextMeshProUGUI>().text = options[i].text;
                Toggle toggle = row.AddComponent<Toggle>();
                toggle.isOn = i == m_Value;
                int index = i;
                toggle.onValueChanged.AddListener(on =>
                {
                    value = index;
                    Hide();
                });
            }
        }

        private static GameObject NewRect(string name, Transform parent, Vector2 position, Vector2 size)
        {
            GameObject go = new GameObject(name);
            RectTransform rt = go.AddComponent<RectTransform>();
            rt.SetParent(parent, false);
            rt.anchoredPosition = position;
            rt.sizeDelta = size;
            return go;
        }

        public void Hide()
        {
            // The list is destroyed at once here, while TextMeshPro fades the list out and
            // destroys it after a delay.
            if (list != null) Destroy(list);
            list = null;
        }
    }
}
