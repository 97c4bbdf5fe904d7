/*
 * Shows a slider that tracks task progress. Presenting it activates its container and resets the
 * slider to 0. UpdateProgress moves the slider without raising its change event.
 */
using TaskPattern;
using UnityEngine;
using UnityEngine.UI;

namespace EFMatComparison
{
    public class EFMatComparisonProgressBar : GeneralTaskView
    {
        private EFMatComparisonProgressBarViewElements _elements => Elements as EFMatComparisonProgressBarViewElements;

        protected override bool DoPresent()
        {
            _elements.container.gameObject.SetActive(true);
            UpdateProgress(0);
            return false;
        }

        public void UpdateProgress(float value)
        {
            // Skips the slider's onValueChanged listeners; the task supplies fractions from 0 to
            // 1.
            _elements.slider.SetValueWithoutNotify(value);
        }
    }
}
