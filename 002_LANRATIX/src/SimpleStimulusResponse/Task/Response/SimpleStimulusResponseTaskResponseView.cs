/*
 * Shows labelled response buttons for a trial and forwards a tap to the base response view after
 * disabling the buttons. It then runs the feedback phase for the response. Presenting activates
 * the container, writes the configured labels into the items, shows and spaces one item per label,
 * and enables the buttons. It returns false, which the code marks as blocking. Feedback stores the
 * done callback and schedules completion after the practice or assessment delay. Result feedback
 * is shown only when the trial did not time out and the delay is non-zero.
 */
using TaskPattern;
using SimpleStimulusResponse.Task.Feedback;
using SimpleStimulusResponse.Task.Feedback.Config;
using SimpleStimulusResponse.Task.Feedback.Config.Applicator;
using SimpleStimulusResponse.Task.Feedback.View;
using SimpleStimulusResponse.Task.Logging.Events;
using SimpleStimulusResponse.Task.Timing;
using UnityEngine;

namespace SimpleStimulusResponse.Task.Response
{
    public class SimpleStimulusResponseTaskResponseView : GeneralTaskResponseView, ITaskTrialFeedback
    {
        public SimpleStimulusResponseTaskFeedbackViewElements _feedbackElements;
        
        /// <summary>
        /// Callback for the current feedback phase; it is cleared before being invoked, so it fires
        /// at most once per PresentTrialFeedback.
        /// </summary>
        private System.Action<ITaskTrialFeedback> _feedbackDone;

        private SimpleStimulusResponseTaskResponseViewElements _elements {
            get { return Elements as SimpleStimulusResponseTaskResponseViewElements; }
        }

        private SimpleStimulusResponseTaskResponseViewConfig _config {
            get { return Config as SimpleStimulusResponseTaskResponseViewConfig; }
        }
        
        protected override bool DoPresent() {
            _elements.container.gameObject.SetActive(true);
            ApplyConfig();
            // The number of visible buttons comes from the label count. If that count exceeds the
            // spacer's item list, the spacer logs an error and leaves the layout unchanged.
            _elements.viewSpacer.ShowAndSpaceButtons(_config.responseLabels.Count);
            EnableButtons(true);
            
            //blocking
            return false;
        }
        
        private void ApplyConfig()
        {
            for (int i = 0; i < _config.responseLabels.Count; ++i)
            {
                // Labels beyond the available items are reported as errors and skipped rather than
                // thrown.
                if (i < _elements.responseItems.Count)
                    _elements.responseItems[i].label.text = _config.responseLabels[i];
                else
                    Debug.LogError("Could not display label \"" + _config.responseLabels[i] +
                                   "\" because there were not enough response stimElements. May need to add more.");
            }
        }

        protected override void AddListeners()
        {
            // Clearing first keeps repeated AddListeners calls from stacking duplicate handlers on
            // the same button.
            RemoveListeners();
            for (int i = 0; i < _elements.responseItems.Count; i++)
            {
                // need to copy i so it can be used inside the closure
                int index = i;
                _elements.responseItems[i].button.onClick.AddListener(delegate { TappedButton(index); });
            }
        }

        protected override void RemoveListeners()
        {
            foreach (SimpleStimulusResponseTaskResponseItemViewElements element in _elements.responseItems)
            {
                element.button.onClick.RemoveAllListeners();
            }
        }

        private void EnableButtons(bool enable)
        {
            foreach (SimpleStimulusResponseTaskResponseItemViewElements element in _elements.responseItems)
            {
                // Toggles only the Button component, not the GameObject, so the items stay visible
                // while they cannot be clicked.
                element.button.enabled = enable;
            }
        }

        protected override void TappedButton(int index)
        {
            // Buttons are disabled before the tap is reported, so later taps in the same trial are
            // not received.
            EnableButtons(false);
            base.TappedButton(index);
        }
        
        public void PresentTrialFeedback(ITaskTrialFeedbackProperties properties, System.Action<ITaskTrialFeedback> done) {
            _feedbackDone = done;
            var props = (SimpleStimulusResponseTaskFeedbackProperties)properties;

            var timingConfig = props.timingConfig;
            float delay;
            if (props.isPractice) {
                delay = timingConfig.practiceFeedbackTime;
            } else {
                delay = timingConfig.assessmentFeedbackTime;
            }
            // Completion is scheduled before the timeout check, so the phase still ends after the
            // delay even when no result is shown.
            RunAfterDelay(delay, FeedbackDone);

            if (props.timedOut) {
                ShowTimedOut();
                return;
            }
            
            // A zero delay skips the result display entirely; for example, a practice trial with
            // practiceFeedbackTime 0 shows nothing.
            if (delay != 0) {
                ShowResult(props);
            } 
        }
        
        private void ShowTimedOut()
        {
            Debug.Log("[SimpleStimulusResponseTaskResponseView] ShowTimedOut\n");
        }

        
        private void ShowResult(SimpleStimulusResponseTaskFeedbackProperties props)
        {
            Debug.Log("[SimpleStimulusResponseTaskResponseView] ShowResult - correct: " + props.isCorrect + "\n");

            SimpleStimulusResponseTaskFeedbackConfig feedbackConfig;
            if (props.isPractice) {
                feedbackConfig = _config.practiceFeedbackConfig;
            } else {
                feedbackConfig = _config.assessmentFeedbackConfig;
            }
            
            // The practice or assessment feedback config is chosen by isPractice, just as the
            // delay was. The applicator receives the trial event logger cast to the concrete
            // logger type.
            var feedbackApplicator = new SimpleStimulusResponseResponseFeedbackApplicator(feedbackConfig,
                _feedbackElements,
                _config.trialEventLogger as SimpleStimulusResponseEventLogger,
                _elements);
            feedbackApplicator.ApplyFeedbackConfig(props);
        }

        private void FeedbackDone()
        {
            // The callback is copied and cleared before it is invoked, so a callback that starts a
            // new feedback phase does not have its new callback wiped afterwards.
            var feedbackDone = _feedbackDone;
            _feedbackDone = null;
            feedbackDone?.Invoke(this);
        }
    }
}
