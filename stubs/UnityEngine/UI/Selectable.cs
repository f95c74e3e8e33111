// Stand-in for the controls of UnityEngine.UI (Selectable, Button, Toggle, Slider, Scrollbar, InputField).
// They keep their values and fire their events as Unity's do; a press comes from code (OnPointerClick,
// onClick.Invoke, isOn), not from input.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
    {
        public enum Transition
        {
            None = 0,
            ColorTint = 1,
            SpriteSwap = 2,
            Animation = 3
        }

        [SerializeField]
        private bool m_Interactable = true;

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }

        public Transition transition { get; set; } = Transition.ColorTint;

        // Interactable unless a CanvasGroup above (up to one that ignores its parents) forbids it.
        public virtual bool IsInteractable()
        {
            if (!m_Interactable)
            {
                return false;
            }
            for (Transform t = transform; t != null; t = t.parent)
            {
                foreach (CanvasGroup group in t.GetComponents<CanvasGroup>())
                {
                    if (group.enabled && !group.interactable)
                    {
                        return false;
                    }
                    if (group.enabled && group.ignoreParentGroups)
                    {
                        return true;
                    }
                }
            }
            return true;
        }

        // Pressed and hover states only change how a control is drawn; nothing is drawn here.
        public virtual void OnPointerDown(PointerEventData eventData)
        {
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
        }

        public virtual void OnPointerEnter(PointerEventData eventData)
        {
        }

        public virtual void OnPointerExit(PointerEventData eventData)
        {
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        [SerializeField]
        private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return m_OnClick; }
            set { m_OnClick = value; }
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
            m_OnClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        [SerializeField]
        private bool m_IsOn;

        public ToggleEvent onValueChanged = new ToggleEvent();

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

    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }

        [SerializeField]
        private float m_MinValue;

        [SerializeField]
        private float m_MaxValue = 1f;

        [SerializeField]
        private bool m_WholeNumbers;

        [SerializeField]
        protected float m_Value;

        /// <summary>
        /// The handle is never moved here, unlike Unity's Slider, which places it to match the
        /// value whenever the value or range changes.
        /// </summary>
        public RectTransform handleRect;

        public SliderEvent onValueChanged = new SliderEvent();

        public float minValue
        {
            get { return m_MinValue; }
            set
            {
                if (m_MinValue != value)
                {
                    m_MinValue = value;
                    Set(m_Value);
                }
            }
        }

        public float maxValue
        {
            get { return m_MaxValue; }
            set
            {
                if (m_MaxValue != value)
                {
                    m_MaxValue = value;
                    Set(m_Value);
                }
            }
        }

        public virtual float value
        {
            get { return m_WholeNumbers ? (float)Math.Round(m_Value, MidpointRounding.ToEven) : m_Value; }
            set { Set(value); }
        }

        // Clamped to [minValue, maxValue] (either order) and rounded when wholeNumbers; a change fires onValueChanged.
        protected virtual void Set(float input)
        {
            float lo = Math.Min(m_MinValue, m_MaxValue);
            float hi = Math.Max(m_MinValue, m_MaxValue);
            float newValue = Math.Max(lo, Math.Min(hi, input));
            if (m_WholeNumbers)
            {
                newValue = (float)Math.Round(newValue, MidpointRounding.ToEven);
            }
            if (m_Value == newValue)
            {
                return;
            }
            m_Value = newValue;
            onValueChanged.Invoke(newValue);
        }
    }

    public class Scrollbar : Selectable
    {
        [SerializeField]
        private float m_Value;

        public float value
        {
            get { return m_Value; }
            // The value is clamped to 0..1 as in Unity, but no change event fires here, unlike
            // Unity's Scrollbar, which raises onValueChanged when the value changes.
            set { m_Value = Math.Max(0f, Math.Min(1f, value)); }
        }
    }

    public class InputField : Selectable
    {
        [Serializable]
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        [SerializeField]
        private string m_Text = "";

        [SerializeField]
        private Text m_TextComponent;

        [SerializeField]
        private int m_CharacterLimit;

        public OnChangeEvent onValueChanged = new OnChangeEvent();

        // Cut to characterLimit (0: none); a change fires onValueChanged. The label shows the text.
        public string text
        {
            get { return m_Text; }
            set
            {
                string newText = value ?? "";
                if (m_CharacterLimit > 0 && newText.Length > m_CharacterLimit)
                {
                    newText = newText.Substring(0, m_CharacterLimit);
                }
                if (m_Text == newText)
                {
                    return;
                }
                m_Text = newText;
                if (m_TextComponent != null)
                {
                    m_TextComponent.text = newText;
                }
                onValueChanged.Invoke(newText);
            }
        }
    }
}
