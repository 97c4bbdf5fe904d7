/*
 * Practice variant of the stimulus view that shows a correct or incorrect marker after each trial.
 * PresentTrialFeedback hides the other subviews and shows the feedback container with exactly one
 * marker. After feedbackTime, FeedbackDone hides all three objects and hands this view to the
 * stored callback once.
 */
using System;
using UnityEngine;
using TaskPattern;

namespace EFMatFluency
{
    public class EFMatFluencyPracticeStimulusView : EFMatFluencyStimulusView, ITaskTrialFeedback
    {
        /// <summary>
        /// Scene objects for feedback: a container plus correct and incorrect markers, all three
        /// toggled by this class.
        /// </summary>
        public EFMat.EFMatPracticeFeedbackViewElements practiceFeedbackElements;
        private Action<ITaskTrialFeedback> _feedbackDone;

        protected override bool DoPresent()
        {
            return base.DoPresent();
        }

        public void PresentTrialFeedback(ITaskTrialFeedbackProperties properties, Action<ITaskTrialFeedback> done)
        {
            EFMatFluencyFeedbackProperties props = properties as EFMatFluencyFeedbackProperties;
            _feedbackDone = done;

            HideSubviews();
            practiceFeedbackElements.container.gameObject.SetActive(true);
            practiceFeedbackElements.correct.gameObject.SetActive(props.isCorrect);
            practiceFeedbackElements.incorrect.gameObject.SetActive(!props.isCorrect);

            RunAfterDelay(props.timingConfig.feedbackTime, FeedbackDone);
        }

        private void FeedbackDone()
        {
            practiceFeedbackElements.correct.gameObject.SetActive(false);
            practiceFeedbackElements.incorrect.gameObject.SetActive(false);
            practiceFeedbackElements.container.gameObject.SetActive(false);
            _feedbackDone?.Invoke(this);
            _feedbackDone = null;
        }
    }
}
