/*
 * Presents a trial's stimulus. It first clears the previous stimulus, then shows each configured
 * resource as an image, audio clip, text label or video, and finally records the onset time in the
 * trial event logger. It also runs the stimulus side of trial feedback, using the same delay,
 * timeout and practice rules as the response view. When feedback completes, it hides the feedback
 * item and reactivates the stimulus container before invoking the stored callback.
 */
using TaskPattern;
using SimpleStimulusResponse.Task.AssetSource.Resources;
using SimpleStimulusResponse.Task.Feedback;
using SimpleStimulusResponse.Task.Feedback.Config;
using SimpleStimulusResponse.Task.Feedback.Config.Applicator;
using SimpleStimulusResponse.Task.Feedback.View;
using SimpleStimulusResponse.Task.ItemConfigurator;
using SimpleStimulusResponse.Task.Logging.Events;
using SimpleStimulusResponse.Task.Timing;
using TMPro;
using UnityEngine;
using UnityEngine.UI;


namespace SimpleStimulusResponse.Task.Stimulus
{
    public class SimpleStimulusResponseTaskStimulusView : GeneralTaskView, ITaskTrialFeedback
    {
        /// <summary>
        /// Feedback UI that is handed to the applicator and hidden again when feedback finishes.
        /// </summary>
        public SimpleStimulusResponseTaskFeedbackViewElements _feedbackElements;

        private System.Action<ITaskTrialFeedback> _feedbackDone;


        private SimpleStimulusResponseTaskStimulusViewElements _elements {
            get { return Elements as SimpleStimulusResponseTaskStimulusViewElements; }
        }

        private SimpleStimulusResponseTaskStimulusViewConfig _config {
            get { return Config as SimpleStimulusResponseTaskStimulusViewConfig; }
        }

        protected override bool DoPresent() {
            _elements.container.gameObject.SetActive(true);

            // Clearing first empties the label, hides the image and video display, and stops audio
            // and video. This matters because each Present method only turns its own element on.
            ClearConfig();
            ApplyConfig();
            
            //blocking
            return false;
        }

        private void ApplyConfig() {
            // Resources are presented in list order, so a label and an image can show together.
            // Two resources of the same kind write to the same element, and the later one wins.
            foreach (ISimpleStimulusResponseResource resource in _config.itemConfig.resources) {
                PresentResource(resource);
            }
            
            // Onset is stamped under "onset" only after every resource has been started.
            _config.trialEventLogger.LogEvent("onset", new SimpleStimulusResponseTimeEvent(RALNOFEN.Utility.Epoch.Time));
        }

        /// <summary>
        /// Dispatches on the concrete resource type; the first match returns, and an unrecognized
        /// type only logs an error.
        /// </summary>
        private void PresentResource(ISimpleStimulusResponseResource resource) {
            var imgRes = resource as SimpleStimulusResponseImageResource;
            if (imgRes != null) {
                PresentImageResource(imgRes);
                return;
            }
            var auRes = resource as SimpleStimulusResponseAudioResource;
            if (auRes != null) {
                PresentAudioResource(auRes);
                return;
            }
            var labelRes = resource as SimpleStimulusResponseLabelResource;
            if (labelRes != null) {
                PresentLabelResource(labelRes);
                return;
            }
            var vidRes = resource as SimpleStimulusResponseVideoResource;
            if (vidRes != null) {
                PresentVideoResource(vidRes);
                return;
            }
            Debug.LogError("Unable to present unrecognized resource: " + (resource.GetType()).Name);
        }
        
        private void PresentImageResource(SimpleStimulusResponseImageResource imageResource) {
            _elements.image.enabled = true;
            _elements.image.texture = imageResource.Image;

            // Aspect is width divided by height as a float. For example, a 1920 by 1080 texture
            // gives about 1.78, which the AspectRatioFitter uses to size the image.
            var aspect =  _elements.image.texture.width / (float) _elements.image.texture.height;
            _elements.image.GetComponent<AspectRatioFitter>().aspectRatio = aspect;
        }

        private void PresentAudioResource(SimpleStimulusResponseAudioResource audioResource) {
            _elements.ralnofenClipPlayer.enabled = true;;
            audioResource.Audio.Reset();
            _elements.ralnofenClipPlayer.PlayStream(audioResource.Audio);
        }

        private void PresentLabelResource(SimpleStimulusResponseLabelResource labelResource) {
            _elements.label.enabled = true;
            _elements.label.text = labelResource.Label;
        }

        private void PresentVideoResource(SimpleStimulusResponseVideoResource videoResource) {
            _elements.mediaPlayer.enabled = true;
            _elements.displayUGUI.enabled = true;
            // The video path is resolved relative to the streaming assets folder.
            var videoPath = new RenderHeads.Media.AVProVideo.MediaPath(videoResource.VideoPath, RenderHeads.Media.AVProVideo.MediaPathType.RelativeToStreamingAssetsFolder);
            _elements.mediaPlayer.OpenMedia(videoPath);
            _elements.mediaPlayer.Play();
            _elements.displayUGUI.SetNativeSize();
        }
        
        /// <summary>
        /// Dismissing performs no hiding work in this view.
        /// </summary>
        protected override bool DoDismiss() {
            return false;
        }

        private void ClearConfig() {
            _elements.label.text = "";
            _elements.image.enabled = false;
            _elements.ralnofenClipPlayer.Stop();
            _elements.mediaPlayer.Stop();
            _elements.displayUGUI.enabled = false;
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
            // Completion is scheduled before the timeout check, so the phase ends after the delay
            // even when no result is shown.
            RunAfterDelay(delay, FeedbackDone);

            if (props.timedOut) {
                ShowTimedOut();
                return;
            }
            
            // A zero delay skips the result display, so only the scheduled completion runs.
            if (delay != 0) {
                ShowResult(props);
            } 
        }
        
        private void ShowTimedOut() {
            Debug.Log("[SimpleStimulusResponseTaskStimulusView] ShowTimedOut\n");
        }
        
        private void ShowResult(SimpleStimulusResponseTaskFeedbackProperties props) {
            Debug.Log("[SimpleStimulusResponseTaskStimulusView] ShowResult - correct: " + props.isCorrect + "\n");

            SimpleStimulusResponseTaskFeedbackConfig feedbackConfig;
            if (props.isPractice) {
                feedbackConfig = _config.practiceFeedbackConfig;
            } else {
                feedbackConfig = _config.assessmentFeedbackConfig;
            }
            
            // Uses the stimulus-side applicator with this view's elements, choosing the practice
            // or assessment config by isPractice.
            var feedbackApplicator = new SimpleStimulusResponseStimFeedbackApplicator(feedbackConfig,
                _feedbackElements,
                _config.trialEventLogger as SimpleStimulusResponseEventLogger,
                _elements);
            feedbackApplicator.ApplyFeedbackConfig(props);
        }

        private void FeedbackDone() {
            // The feedback item is hidden and the stimulus container reactivated before the
            // callback runs, so the next step starts with the stimulus view restored.
            _feedbackElements.feedbackItem.gameObject.SetActive(false);
            _elements.container.gameObject.SetActive(true);

            // The callback is cleared before it is invoked, so a callback that starts new feedback
            // keeps its new callback.
            var feedbackDone = _feedbackDone;
            _feedbackDone = null;
            feedbackDone?.Invoke(this);
        }
        
    }
}
