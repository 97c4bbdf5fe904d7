/*
 * Practice stimulus view that, on trial feedback, hides the stimuli and shows a correct or an
 * incorrect mark according to the feedback properties. After the timing config's feedback time it
 * hides the marks and the container, calls the stored done callback once, and then clears it.
 */
using System;
using EFMat;
using EFMatCongruency;
using TaskPattern;

namespace EFMatCountermanding
{
    public class EFMatCountermandingPracticeStimulusView : EFMatCountermandingStimulusView, ITaskTrialFeedback
    {
        public EFMatPracticeFeedbackViewElements practiceFeedbackElements;

        Action<ITaskTrialFeedback> _feedbackDone;
        public void PresentTrialFeedback(ITaskTrialFeedbackProperties properties, Action<ITaskTrialFeedback> done)
        {
            // Properties must be EFMatCongruencyFeedbackProperties; with any other type p is null
            // and the lines that read it throw.
            EFMatCongruencyFeedbackProperties p = properties as EFMatCongruencyFeedbackProperties;
            _feedbackDone = done;

            DismissStims();

            practiceFeedbackElements.container.gameObject.SetActive(true);
            practiceFeedbackElements.correct.gameObject.SetActive(p.isCorrect);
            practiceFeedbackElements.incorrect.gameObject.SetActive(!p.isCorrect);

            RunAfterDelay(p.timingConfig.feedbackTime, FeedbackDone);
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
