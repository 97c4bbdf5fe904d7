/*
 * Shows one number of a magnitude pair and highlights it during feedback. Present hides both
 * displays, then fills either the whole-number label or the numerator and denominator from the
 * item config's numString. ShowFeedback picks an outline style from the timeout and submit
 * settings and waits. FeedbackDone then restores the normal color, hides the outline and calls
 * back.
 */
using System;
using TaskPattern;

namespace EFMatMagnitude
{
    public class EFMatMagnitudeStimulusItemView : GeneralTaskView
    {
        protected Action _feedbackDone;
        protected EFMatMagnitudeStimulusItemViewElements _elements => (Elements as EFMatMagnitudeStimulusItemViewElements);
        protected EFMatMagnitudeStimulusItemViewConfig _config => Config as EFMatMagnitudeStimulusItemViewConfig;

        protected override bool DoPresent()
        {
            _elements.container.gameObject.SetActive(true);
            ShowNumber();

            return false;
        }

        void ShowNumber()
        {
            // Both displays are hidden first, so only the chosen one is visible even when the
            // previous item used the other.
            _elements.label.gameObject.SetActive(false);
            _elements.fractionViewElements.container.gameObject.SetActive(false);

            string type = _config.itemConfig.problemType;

            // Only these four problem type strings use the fraction display; any other value shows
            // numString as it is.
            if (type == "fractions" || type == "fractions1" || type == "fractions2" || type == "fractions3")
            {
                ShowFraction();
            }
            else
            {
                ShowWholeNumber();
            }
        }

        void ShowWholeNumber()
        {
            _elements.label.gameObject.SetActive(true);
            _elements.label.text = _config.itemConfig.numString;
        }

        void ShowFraction()
        {
            // Example: "3/4" gives numerator "3" and denominator "4"; a string with no slash makes
            // splitStr[1] throw.
            var splitStr = _config.itemConfig.numString.Split('/');
            _elements.fractionViewElements.container.gameObject.SetActive(true);
            _elements.fractionViewElements.numerator.text = splitStr[0];
            _elements.fractionViewElements.denomiator.text = splitStr[1];
        }

        public void Show(bool show)
        {
            _elements.container.gameObject.SetActive(show);
        }

        public virtual void ShowFeedback(float duration, Action done,
                                         bool timedOut, bool useSubmit)
        {
            _feedbackDone = done;

            // A timeout outlines the item in the timeout color for the full duration. Submit mode
            // shows no outline and finishes after a zero delay. Otherwise the normal outline shows
            // for the duration.
            if (timedOut)
            {
                _elements.outline.gameObject.SetActive(true);
                TimeoutOutlineColor();
                RunAfterDelay(duration, FeedbackDone);
            }
            else if (useSubmit)
            {
                RunAfterDelay(0, FeedbackDone);
            }
            else
            {
                _elements.outline.gameObject.SetActive(true);

                RunAfterDelay(duration, FeedbackDone);
            }
        }

        protected virtual void DismissFeedback()
        {
            _elements.outline.gameObject.SetActive(false);
        }

        void FeedbackDone()
        {
            ResetOutlineColor();
            DismissFeedback();
            // The stored callback is not cleared here; the presenter's FeedbackDone clears its own
            // copy.
            _feedbackDone?.Invoke();
        }

         void TimeoutOutlineColor()
        {
            _elements.outline.color = _elements.timeoutOutlineColor;
        }

        void ResetOutlineColor()
        {
            _elements.outline.color = _elements.outlineColor;
        }
    }
}
