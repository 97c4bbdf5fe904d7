/*
 * Shows the stimulus image and the running accuracy as a percent, colored by an 80 percent
 * threshold. DoPresent takes image 0 from the set's group chosen by the stimulus config. Trial
 * feedback hides the container and completes immediately.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using RALNOFEN.Audio;
using RALNOFEN.Core;
using RALNOFEN.Localization;
using RALNOFEN.Utility;
using TaskPattern;
using EFMatCongruency;

namespace EFMatCorsiDistractor
{
    public class EFMatCorsiDistractorStimulusView : EFMatCongruencyStimulusView, ITaskTrialFeedback
    {
        private EFMatCorsiDistractorStimulusViewElements _elements => Elements as EFMatCorsiDistractorStimulusViewElements;
        private EFMatCorsiDistractorStimulusViewConfig _config => Config as EFMatCorsiDistractorStimulusViewConfig;

        Action<ITaskTrialFeedback> _feedbackDone;

        protected override void PreparePresent()
        {
        }

        protected override bool DoPresent()
        {
            _elements.container.gameObject.SetActive(true);
            _elements.image.sprite = StimuluSprite();
            // The task floors accuracy before passing it in, so the text shows a whole number such
            // as 75%.
            _elements.percentText.text = _config.accuracy.ToString() + "%";
            SetPercentColor();
            return false;
        }

        private Sprite StimuluSprite()
        {
            return _config.stimulusSet.GetImage(_config.stimConfig.useImagesA, 0).sprite;
        }

        /// <summary>
        /// Dismissal changes nothing and returns false; the view is hidden in PresentTrialFeedback
        /// instead.
        /// </summary>
        protected override bool DoDismiss()
        {
          
            return false;
        }

        #region Trial Feedback

        public void PresentTrialFeedback(ITaskTrialFeedbackProperties properties, Action<ITaskTrialFeedback> done)
        {
            _elements.container.gameObject.SetActive(false);
            _feedbackDone = done;
            FeedbackDone();
        }

        private void FeedbackDone()
        {
            // The field is cleared before the callback runs, so a callback that starts new
            // feedback keeps its new callback.
            Action<ITaskTrialFeedback> act = _feedbackDone;
            _feedbackDone = null;
 
            act?.Invoke(this);

        }
        #endregion

        private void SetPercentColor() {
            //if user does not have accuracy high enough, show the percent in red instead of white
            if(_config.accuracy < 80){
                _elements.percentText.color = Color.red;
            }
            //ensure that text is white when the user has high enough accuracy
            else {
                _elements.percentText.color = Color.white;
            }
        }
    }
}
