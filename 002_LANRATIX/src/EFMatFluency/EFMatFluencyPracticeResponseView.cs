/*
 * Practice variant of the response view that gives trial feedback after hiding the keypad.
 * PresentTrialFeedback dismisses the view, then either lets the button presenter show feedback or,
 * when skipFeedback is set, just waits feedbackTime. Both paths end in FeedbackDone, which passes
 * this view to the stored callback and then clears it.
 */
using System;
using UnityEngine;
using TaskPattern;

namespace EFMatFluency
{
    public class EFMatFluencyPracticeResponseView : EFMatFluencyResponseView, ITaskTrialFeedback
    {
        protected Action<ITaskTrialFeedback> _feedbackDone;
        public override void PresentTrialFeedback(ITaskTrialFeedbackProperties properties, Action<ITaskTrialFeedback> done)
        {
            EFMatFluencyFeedbackProperties props = properties as EFMatFluencyFeedbackProperties;
            _feedbackDone = done;
            DoDismiss();
            if (!props.skipFeedback)
            {
                _buttonsPresenter.PresentTrialFeedback((EFMatFluencyFeedbackProperties) properties,FeedbackDone);
            }
            else
            {
                RunAfterDelay(props.timingConfig.feedbackTime, FeedbackDone);
            } 
        }

        protected void FeedbackDone()
        {
            _feedbackDone?.Invoke(this);
            _feedbackDone = null;
        }
    }
}
