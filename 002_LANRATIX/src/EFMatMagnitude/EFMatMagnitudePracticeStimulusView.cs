/*
 * Shows practice feedback as one correct-or-incorrect panel instead of the magnitude view's number
 * highlights. PresentTrialFeedback hides the divider and the numbers and shows the panel for the
 * configured feedback time. FeedbackDone then hides the panel and hands control back.
 */
using UnityEngine;
using EFMat;
using EFMatComparison;
using System;
using TaskPattern;

namespace EFMatMagnitude
{
    public class EFMatMagnitudePracticeStimulusView : EFMatMagnitudeStimulusView, ITaskTrialFeedback
    {
        public EFMatPracticeFeedbackViewElements practiceFeedbackElements;

        /// <summary>
        /// The class lists ITaskTrialFeedback again, so calls made through that interface reach
        /// this method and not the base one it hides. Properties must be
        /// EFMatComparisonFeedbackProperties; any other type leaves the cast null and the next line
        /// throws.
        /// </summary>
        public new void PresentTrialFeedback(ITaskTrialFeedbackProperties properties, Action<ITaskTrialFeedback> done)
        {
            var feedbackProperties = properties as EFMatComparisonFeedbackProperties;

            _feedbackDone = done;

            ShowDivider(false);
            ShowSubviews(false);

            practiceFeedbackElements.container.gameObject.SetActive(true);
            practiceFeedbackElements.correct.gameObject.SetActive(feedbackProperties.isCorrect);
            practiceFeedbackElements.incorrect.gameObject.SetActive(!feedbackProperties.isCorrect);

            RunAfterDelay(feedbackProperties.timingConfig.feedbackTime, FeedbackDone);
        }

        void FeedbackDone()
        {
            practiceFeedbackElements.correct.gameObject.SetActive(false);
            practiceFeedbackElements.incorrect.gameObject.SetActive(false);
            practiceFeedbackElements.container.gameObject.SetActive(false);


            // Clearing the callback after invoking it turns any later call into a no-op.
            _feedbackDone?.Invoke(this);
            _feedbackDone = null;
        }
    }
}
