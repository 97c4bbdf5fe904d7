/*
 * Adds per-trial feedback to the response view. When feedback is not skipped, the buttons
 * presenter highlights the buttons; otherwise the view only waits out the feedback duration. Both
 * paths end in FeedbackDone, which reports back and clears the callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TaskPattern;

namespace EFMatPasat
{
    public class EFMatPasatPracticeResponseView : EFMatPasatResponseView,
        ITaskTrialFeedback
    {
        protected Action<ITaskTrialFeedback> _feedbackDone;

        public virtual void PresentTrialFeedback(
            ITaskTrialFeedbackProperties properties,
            Action<ITaskTrialFeedback> done
        )
        {
            var castedProperties = properties as EFMatPasatFeedbackProperties;

            _feedbackDone = done;

            // if the trial is real, show the feedback
            if (castedProperties.skipFeedback == false)
            {
                _buttonsPresenter.PresentTrialFeedback(
                    (EFMatPasatFeedbackProperties)properties,
                    FeedbackDone
                );
            }
            // or run the delay and skip to the end
            else
            {
                // Skipped feedback still takes the same duration, so trial timing stays the same.
                RunAfterDelay(castedProperties.duration, FeedbackDone);
            }
        }

        protected void FeedbackDone()
        {
            _feedbackDone?.Invoke(this);
            // Clearing the callback means a later FeedbackDone call does not invoke done a second
            // time.
            _feedbackDone = null;
        }
    }
}
