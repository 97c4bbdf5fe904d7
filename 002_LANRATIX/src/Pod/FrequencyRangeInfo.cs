using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using TMPro;  // Make sure you have TextMesh Pro installed and imported

namespace Pod
{
    /// <summary>
    /// Shows a frequency range and a power value, coloured by warning level. It needs child
    /// TextMeshPro objects named exactly "Label" and "Value".
    /// </summary>
    public class FrequencyRangeInfo : MonoBehaviour
    {
        [Header("Colors")]
        [SerializeField] private Color normalColor = Color.white;
        [SerializeField] private Color warningColor = Color.yellow;
        [SerializeField] private Color errorColor = Color.red;

        public enum WarningLevel
        {
            None = 0,
            Warning = 1,
            Error = 2
        }

        // Function to set the frequency range and power level
        public void SetData(int frequencyMin, int frequencyMax, double power, WarningLevel warningLevel)
        {
            // Collect the TextMeshProUGUI texts among the children
            TextMeshProUGUI[] texts = GetComponentsInChildren<TextMeshProUGUI>();

            // Find the specific children by their GameObject names
            TextMeshProUGUI labelText = texts.Where(c => c.gameObject.name == "Label").FirstOrDefault();
            // Matching is by exact GameObject name, and the first match wins. If either child is
            // missing, the method logs an error and leaves both texts unchanged.
            TextMeshProUGUI valueText = texts.Where(c => c.gameObject.name == "Value").FirstOrDefault();



            // Ensure that the labels are found.
            if (labelText == null || valueText == null)
            {
                Debug.LogError("FrequencyRangeInfo is missing UI elements");
                return;
            }

            // Set the frequency range text
            labelText.text = $"{frequencyMin} - {frequencyMax} Hz";

            // Set the power level text
            valueText.text = $"{power:0.00} dB";

            // Set the color of the power level text based on the warning level
            switch (warningLevel)
            {
                case WarningLevel.None: valueText.color = normalColor; break;
                case WarningLevel.Warning: valueText.color = warningColor; break;
                case WarningLevel.Error: valueText.color = errorColor; break;
                // Values outside the enum, such as an int cast, keep whatever colour the text
                // already had.
                default: Debug.LogError($"Unexpected WarningLevel: {warningLevel}"); break;
            }
        }
    }
}
