using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace EFMatNumberLine
{
    /// <summary>
    /// A generic progress bar that fills a single image.
    /// </summary>
    public class ProgressBar : MonoBehaviour
    {
        [SerializeField] private Image progress;

        /// <summary>
        /// Image.fillAmount uses 0..1, so callers pass a fraction, not a percentage.
        /// </summary>
        public void ChangeFillPercent(float percentFilled)
        {
            progress.fillAmount = percentFilled;
        }
    }
}
