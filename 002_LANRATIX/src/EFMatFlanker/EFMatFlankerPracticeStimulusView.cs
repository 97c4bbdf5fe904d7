/*
 * Adds practice feedback to the flanker stimulus view. On request it hides the stimuli and shows
 * the correct or incorrect marker. After the configured feedback time it hides the markers, resets
 * the target's tint and calls the done callback once.
 */
using System;
using EFMat;
using EFMatCongruency;
using TaskPattern;
using UnityEngine;

namespace EFMatFlanker
{
    public class EFMatFlankerPracticeStimulusView : EFMatFlankerStimulusView, ITaskTrialFeedback
    {
        public EFMatPracticeFeedbackViewElements practiceFeedbackElements;
        private Action<ITaskTrialFeedback> _feedbackDone;

        protected override bool DoPresent()
        {
            return base.DoPresent();
        }

        public void PresentTrialFeedback(ITaskTrialFeedbackProperties properties, Action<ITaskTrialFeedback> done)
        {
            // The properties must be congruency feedback properties that carry a timing config,
            // because isCorrect and timingConfig are read without null checks.
            EFMatCongruencyFeedbackProperties castedProperties = properties as EFMatCongruencyFeedbackProperties;
            _feedbackDone = done;

            ShowSubviews(false);

            practiceFeedbackElements.container.gameObject.SetActive(true);
            practiceFeedbackElements.correct.gameObject.SetActive(castedProperties.isCorrect);
            practiceFeedbackElements.incorrect.gameObject.SetActive(!castedProperties.isCorrect);

            RunAfterDelay(castedProperties.timingConfig.feedbackTime, FeedbackDone);
        }

        private void FeedbackDone()
        {
            // Sets the target image back to white in case a highlight tint was applied to it.
            _elements.target.image.color = Color.white;
            practiceFeedbackElements.correct.gameObject.SetActive(false);
            practiceFeedbackElements.incorrect.gameObject.SetActive(false);
            practiceFeedbackElements.container.gameObject.SetActive(false);

            _feedbackDone?.Invoke(this);
            // Cleared after the call so a later FeedbackDone cannot invoke the same callback
            // again.
            _feedbackDone = null;
        }
    }
}
