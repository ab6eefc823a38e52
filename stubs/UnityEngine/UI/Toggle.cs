// Stand-in for Unity's UnityEngine.UI.Toggle and ToggleGroup (on/off controls, one on per group).
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool> { }

        public ToggleEvent onValueChanged = new ToggleEvent();
        public Graphic graphic;
        private ToggleGroup m_Group;
        private bool m_IsOn;

        public bool isOn { get => m_IsOn; set => Set(value, true); }
        public ToggleGroup group { get => m_Group; set => SetGroup(value, true); }

        private void OnEnable() { SetGroup(m_Group, false); }
        private void OnDisable() { SetGroup(null, false); }

        private void SetGroup(ToggleGroup g, bool keep)
        {
            if (m_Group != null) m_Group.toggles.Remove(this);
            if (keep) m_Group = g;
            if (g == null || !isActiveAndEnabled) return;
            g.toggles.Add(this);
            if (m_IsOn) g.NotifyToggleOn(this, true);
        }

        internal void Set(bool value, bool notify)
        {
            if (m_IsOn == value) return;
            m_IsOn = value;
            if (m_Group != null && m_Group.isActiveAndEnabled && isActiveAndEnabled && (value || (!m_Group.AnyTogglesOn() && !m_Group.allowSwitchOff)))
            {
                m_IsOn = true;
                m_Group.NotifyToggleOn(this, notify);
            }
            // This stub never shows or hides graphic, whereas Unity's Toggle fades its graphic in
            // or out whenever isOn changes.
            if (notify) onValueChanged.Invoke(m_IsOn);
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // Any pointer button toggles here; Unity's Toggle ignores every button but the left
            // one.
            if (Usable) isOn = !isOn;
        }
    }

    public class ToggleGroup : MonoBehaviour
    {
        public bool allowSwitchOff;
        [System.NonSerialized] internal List<Toggle> toggles = new List<Toggle>();

        private void Start()
        {
            if (!allowSwitchOff && !AnyTogglesOn() && toggles.Count > 0) toggles[0].isOn = true;
            Toggle first = toggles.Find(t => t.isOn);
            if (first != null) NotifyToggleOn(first, true);
        }

        internal bool AnyTogglesOn() => toggles.Exists(t => t.isOn);

        internal void NotifyToggleOn(Toggle on, bool notify)
        {
            foreach (Toggle t in toggles.ToArray())
                if (t != on) t.Set(false, notify);
        }
    }
}
