/*
 * Shows a slider progress bar. Presenting activates its container and resets the slider to 0, and
 * the task view moves it with UpdateProgress.
 */
using UnityEngine;
using TaskPattern;
using UnityEngine.UI;

namespace EFMatNumberLine
{
    public class EFMatNumberLineProgressBar : GeneralTaskView
    {
        private EFMatNumberLineProgressBarViewElements _elements => Elements as EFMatNumberLineProgressBarViewElements;

        protected override bool DoPresent()
        {
            _elements.container.gameObject.SetActive(true);
            UpdateProgress(0);
            return false;
        }

        public void UpdateProgress(float value)
        {
            // Do not notify, being set from single source, not components. 
            _elements.slider.SetValueWithoutNotify(value); 
        }
    }
}
