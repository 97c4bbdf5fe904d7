// Stand-in for the Unity engine: UI controls (Selectable, Button, Toggle, Slider, Dropdown, InputField), kept as state with their events.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityStandIn;

namespace UnityEngine.UI
{
    public struct ColorBlock
    {
        public Color normalColor { get; set; }
        public Color highlightedColor { get; set; }
        public Color pressedColor { get; set; }
        public Color selectedColor { get; set; }
        public Color disabledColor { get; set; }
    }

    public class Selectable : UIBehaviour
    {
        Graphic m_TargetGraphic;

        public bool interactable { get; set; } = true;

        /// <summary>
        /// Every state is white here, while Unity's default block greys the highlighted, pressed,
        /// selected and disabled states.
        /// </summary>
        public ColorBlock colors { get; set; } = new ColorBlock
        {
            normalColor = Color.white,
            highlightedColor = Color.white,
            pressedColor = Color.white,
            selectedColor = Color.white,
            disabledColor = Color.white,
        };

        // A control made as a scene holds it shows itself through the graphic on its own object (an Image if it has none).
        public Graphic targetGraphic
        {
            get
            {
                // Unity's getter returns only the assigned graphic, gives null when none is set,
                // and adds no component.
                if (m_TargetGraphic == null && gameObject != null)
                    m_TargetGraphic = GetComponent<Graphic>() ?? gameObject.AddComponent<Image>();
                return m_TargetGraphic;
            }
            set => m_TargetGraphic = value;
        }

        public Image image { get => targetGraphic as Image; set => targetGraphic = value; }

        /// <summary>
        /// Unity's Select returns without selecting when EventSystem.current is null or is already
        /// selecting; this stub makes no such check.
        /// </summary>
        public virtual void Select() => EventSystem.current.SetSelectedGameObject(gameObject);

        // Clickable as a person would find it: shown, enabled, interactable, and no canvas group above blocking it.
        internal bool Clickable()
        {
            if (!isActiveAndEnabled || !interactable) return false;
            CanvasGroup.Allowed(this, out bool visible, out bool clickable);
            return visible && clickable;
        }
    }

    public class Button : Selectable, IScreenButton
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        bool IScreenButton.ScreenClickable => Clickable();
        void IScreenButton.ScreenClick() { if (Clickable()) onClick.Invoke(); }
    }

    public class Toggle : Selectable
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }

        bool m_IsOn;
        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();

        public bool isOn
        {
            get => m_IsOn;
            set { if (m_IsOn == value) return; m_IsOn = value; onValueChanged.Invoke(value); }
        }
    }

    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }

        float m_Value, m_Min, m_Max = 1f;
        bool m_Whole;
        public SliderEvent onValueChanged { get; set; } = new SliderEvent();

        /// <summary>
        /// These setters reclamp without notifying here, while Unity's setters re-set the value
        /// with its callback, so a value moved by the new range fires onValueChanged.
        /// </summary>
        public float minValue { get => m_Min; set { m_Min = value; Set(m_Value, false); } }
        public float maxValue { get => m_Max; set { m_Max = value; Set(m_Value, false); } }
        public bool wholeNumbers { get => m_Whole; set { m_Whole = value; Set(m_Value, false); } }
        public float value { get => m_Value; set => Set(value, true); }
        public void SetValueWithoutNotify(float input) => Set(input, false);

        void Set(float input, bool notify)
        {
            float v = Mathf.Clamp(input, m_Min, m_Max);
            if (m_Whole) v = Mathf.Round(v);
            if (v == m_Value) return;
            m_Value = v;
            if (notify) onValueChanged.Invoke(v);
        }
    }

    public class Dropdown : Selectable, IScreenInput
    {
        [Serializable] public class DropdownEvent : UnityEvent<int> { }

        public class OptionData
        {
            public OptionData() { }
            public OptionData(string text) { this.text = text; }
            public string text { get; set; }
        }

        int m_Value;
        public List<OptionData> options { get; set; } = new List<OptionData>();
        public DropdownEvent onValueChanged { get; set; } = new DropdownEvent();
        public Text captionText { get; set; }

        public int value
        {
            get => m_Value;
            set
            {
                int v = Mathf.Clamp(value, 0, Math.Max(0, options.Count - 1));
                if (v == m_Value) return;
                m_Value = v;
                RefreshShownValue();
                onValueChanged.Invoke(v);
            }
        }

        public void ClearOptions() { options.Clear(); m_Value = 0; RefreshShownValue(); }
        public void AddOptions(List<string> options) { foreach (var o in options) this.options.Add(new OptionData(o)); RefreshShownValue(); }
        public void AddOptions(List<OptionData> options) { this.options.AddRange(options); RefreshShownValue(); }

        public void RefreshShownValue()
        {
            if (captionText != null) captionText.text = m_Value < options.Count ? options[m_Value].text : "";
        }

        // On the console a dropdown shows its chosen option; typing an option's text or number (from 0) picks it.
        string IScreenInput.ScreenValue
        {
            get => m_Value < options.Count ? options[m_Value].text : "";
            set
            {
                if (!Clickable()) return;
                int i = options.FindIndex(o => o.text == value);
                if (i >= 0 || int.TryParse(value, out i)) this.value = i;
            }
        }
    }

    public class InputField : Selectable, IScreenInput
    {
        public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        [Serializable] public class SubmitEvent : UnityEvent<string> { }

        string m_Text = "";
        int m_Limit;
        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
        public ContentType contentType { get; set; }
        public Graphic placeholder { get; set; }

        public int characterLimit { get => m_Limit; set { m_Limit = Math.Max(0, value); text = m_Text; } }

        public string text
        {
            get => m_Text;
            set
            {
                // Unity's setter also filters text set in code by the content type's character
                // rules, while this stub filters only console input.
                string v = value ?? "";
                if (m_Limit > 0 && v.Length > m_Limit) v = v.Substring(0, m_Limit);
                if (v == m_Text) return;
                m_Text = v;
                onValueChanged.Invoke(v);
            }
        }

        public void ActivateInputField() => Select();

        // Typed text keeps only the characters the content type accepts, as the keyboard would.
        string Validate(string typed)
        {
            var sb = new StringBuilder();
            foreach (char c in typed)
            {
                // Unity takes only ASCII 0-9 as digits and, for Alphanumeric, only ASCII letters,
                // and it also filters Name and EmailAddress; char.IsDigit and IsLetterOrDigit take
                // any Unicode digit or letter.
                bool ok = contentType switch
                {
                    ContentType.IntegerNumber => char.IsDigit(c) || (c == '-' && sb.Length == 0),
                    ContentType.Pin => char.IsDigit(c),
                    ContentType.DecimalNumber => char.IsDigit(c) || (c == '-' && sb.Length == 0) || (c == '.' && sb.ToString().IndexOf('.') < 0),
                    ContentType.Alphanumeric => char.IsLetterOrDigit(c),
                    _ => true,
                };
                if (ok) sb.Append(c);
            }
            return sb.ToString();
        }

        string IScreenInput.ScreenValue
        {
            get => contentType == ContentType.Password || contentType == ContentType.Pin ? new string('*', m_Text.Length) : m_Text;
            set
            {
                if (!Clickable()) return;
                Select();
                text = Validate(value ?? "");
                onEndEdit.Invoke(m_Text);
            }
        }
    }
}
