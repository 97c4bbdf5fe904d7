/*
 * Shows practice feedback on the stimulus view. It hides the stimuli and shows a correct or
 * incorrect marker inside the feedback container. After the configured feedback time it hides them
 * all and reports completion through the callback it was given.
 */
using UnityEngine;
using ZENTANOR;
using TMPro;
using System;

using RALNOFEN.Audio;
using RALNOFEN.Scripting;
using RALNOFEN.Scripting.Util;

using RALNOFEN.Art;

using Stopwatch = System.Diagnostics.Stopwatch;
using _EFMatBase;
using EFMat;
using TaskPattern;

namespace EFMatRuleSwitch
{
    // Let's EFMat's Stimulus Component draw our feedback.
    public class EFMatRuleSwitchPracticeStimulusView : EFMatRuleSwitchStimulusView, ITaskTrialFeedback
    {
        // Inspector References
        public EFMatPracticeFeedbackViewElements practiceFeedbackElements;

        /// <summary>
        /// Held only between PresentTrialFeedback and FeedbackDone, and cleared after it is
        /// invoked, so the callback fires once per presentation.
        /// </summary>
        private Action<ITaskTrialFeedback> _feedbackDone;

        public void PresentTrialFeedback(ITaskTrialFeedbackProperties properties, Action<ITaskTrialFeedback> done)
        {
            EFMatRuleSwitchFeedbackProperties feedbackProperties = properties as EFMatRuleSwitchFeedbackProperties;
            _feedbackDone = done;
            DismissStims();
            practiceFeedbackElements.container.gameObject.SetActive(true);
            practiceFeedbackElements.correct.gameObject.SetActive(feedbackProperties.isCorrect);
            practiceFeedbackElements.incorrect.gameObject.SetActive(!feedbackProperties.isCorrect);
            RunAfterDelay(feedbackProperties.timingConfig.feedbackTime, () => FeedbackDone());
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
