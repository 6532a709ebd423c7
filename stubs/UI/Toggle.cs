// Stand-in for UnityEngine.UI.Toggle: isOn raises onValueChanged when the value changes; an input
// click flips it while the toggle is active, enabled and interactable.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        public ToggleEvent onValueChanged = new ToggleEvent();

        [SerializeField] private bool m_IsOn;

        public bool isOn
        {
            get { return m_IsOn; }
            set { SetValue(value, true); }
        }

        public void SetIsOnWithoutNotify(bool value)
        {
            SetValue(value, false);
        }

        /// <summary>
        /// No ToggleGroup is consulted in this stub, unlike Unity, where a group can keep its last
        /// toggle on and turns the other toggles off.
        /// </summary>
        void SetValue(bool value, bool sendCallback)
        {
            if (m_IsOn == value)
            {
                return;
            }
            m_IsOn = value;
            if (sendCallback)
            {
                onValueChanged.Invoke(m_IsOn);
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left)
            {
                return;
            }
            if (!IsActive() || !IsInteractable())
            {
                return;
            }
            isOn = !isOn;
        }
    }
}
