// Stand-in for UnityEngine.UI's Selectable, Button, Toggle and Scrollbar (engine not available here): they hold their values; clicking is onClick.Invoke(), and setting Toggle.isOn raises onValueChanged (SetIsOnWithoutNotify does not).
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
    }

    public class Button : Selectable
    {
        [System.Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        [SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return m_OnClick; }
        }
    }

    public class Toggle : Selectable
    {
        [System.Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        [SerializeField] private bool m_IsOn;

        public ToggleEvent onValueChanged = new ToggleEvent();

        // Raises onValueChanged when the value changes.
        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value)
                {
                    return;
                }
                m_IsOn = value;
                onValueChanged.Invoke(value);
            }
        }

        public void SetIsOnWithoutNotify(bool value)
        {
            m_IsOn = value;
        }
    }

    public class Scrollbar : Selectable
    {
        [SerializeField] private float m_Value;

        // Clamped to [0, 1].
        public float value
        {
            get { return m_Value; }
            set { m_Value = System.Math.Clamp(value, 0f, 1f); }
        }
    }
}
