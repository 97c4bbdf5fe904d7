using UnityEngine;
using UnityEngine.UI;

// The progress bar of the legacy Magnitude Comparison game (same as NumericalStroop.ProgressBar).
public class ProgressBar : MonoBehaviour
{
    [SerializeField] private Image progress;

    public void ChangeFillPercent(float percentFilled)
    {
        progress.fillAmount = percentFilled;
    }
}
