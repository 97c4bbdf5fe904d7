// Stand-in for the TextMesh Pro plug-in: text components shown on the console screen, and the dropdown.
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityStandIn;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic, IScreenText
    {
        string m_Text = "";

        public virtual string text { get => m_Text; set { m_Text = value ?? ""; SetVerticesDirty(); } }
        public float fontSizeMax { get; set; } = 72f;

        string IScreenText.ScreenText => m_Text;
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    public class TMP_Dropdown : UIBehaviour, IScreenInput
    {
        public class DropdownEvent : UnityEvent<int> { }

        int m_Value;

        public DropdownEvent onValueChanged { get; set; } = new DropdownEvent();

        public int value
        {
            get => m_Value;
            set
            {
                if (m_Value == value) return;
                // Any value is kept here, whereas TMP_Dropdown clamps it to its option range.
                m_Value = value;
                onValueChanged.Invoke(value);
            }
        }

        string IScreenInput.ScreenValue
        {
            get => m_Value.ToString();
            set { if (int.TryParse(value, out var v)) this.value = v; }
        }
    }
}
