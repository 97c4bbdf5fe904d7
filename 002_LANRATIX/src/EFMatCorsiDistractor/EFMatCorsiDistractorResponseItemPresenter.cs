/*
 * Builds and shows the two response item views from the stimulus set and the A and B item configs.
 * Present creates the views once and shows them. It then gives each view a config whose sprite is
 * image 1 of the set, from the group chosen by the matching item config's useImagesA flag. Trial
 * feedback hides both views and calls its done callback at once.
 */
using System;
using UnityEngine;
using EFMatCongruency;
using EFMat;
using RALNOFEN.Localization;
using RALNOFEN.Audio;

namespace EFMatCorsiDistractor
{
    public class EFMatCorsiDistractorResponseItemPresenter
    {
        public EFMatCongruencyStimulusSet stimulusSet;
        public EFMatCongruencyItemConfig responseAConfig;
        public EFMatCongruencyItemConfig responseBConfig;

        public EFMatCorsiDistractorResponseItemViewElements responseAElements;
        public EFMatCorsiDistractorResponseItemViewElements responseBElements;
        public EFMatCorsiDistractorTimingConfig timingConfig;

        private EFMatCorsiDistractorResponseItemView responseAView;
        private EFMatCorsiDistractorResponseItemView responseBView;

        /// <summary>
        /// Holds the feedback callback between PresentTrialFeedback and FeedbackDone; it is cleared
        /// after running, so it fires once.
        /// </summary>
        Action _feedbacDone;


        public void Present()
        {

            Debug.Log($"[EFMatCorsiDistractorResponseItemPresenter] Present - stimulusSet: {stimulusSet}\n");
            CreateSubviews();

            ShowSubviews(show: true);

            PresentSubViews();

             ResetSelectedState();

        }

        private void CreateSubviews()
        {
            // The views are made once per presenter, and responseAView stands for both. A repeated
            // Present therefore reuses the existing pair with the elements they received the first
            // time.
            if (responseAView != null)
            {
                return;
            }
            responseAView = CreateSubview(elements: responseAElements, itemConfig: responseAConfig);
            responseBView = CreateSubview(elements: responseBElements, itemConfig: responseBConfig);
        }

        public void ShowSubviews(bool show)
        {
            responseAView.Show(show: show);
            responseBView.Show(show: show);
        }

        private EFMatCorsiDistractorResponseItemView CreateSubview(EFMatCorsiDistractorResponseItemViewElements elements, EFMatCongruencyItemConfig itemConfig)
        {
            var ret = new EFMatCorsiDistractorResponseItemView();

            ret.SetElements(elements: elements);
            return ret;
        }

        private void PresentSubViews()
        {
            PresentSubview(subview: responseAView, itemConfig: SubviewConfig(itemConfig: responseAConfig, stimSet: stimulusSet));
            PresentSubview(subview: responseBView, itemConfig: SubviewConfig(itemConfig: responseBConfig, stimSet: stimulusSet));
        }

        /// <summary>
        /// The config must be set before Present, because the item view's DoPresent reads its
        /// sprite from Config.
        /// </summary>
        private void PresentSubview(EFMatCorsiDistractorResponseItemView subview, EFMatCorsiDistractorResponseItemViewConfig itemConfig)
        {
            subview.SetConfig(config: itemConfig);
            subview.Present();
        }

        private EFMatCorsiDistractorResponseItemViewConfig SubviewConfig(EFMatCongruencyItemConfig itemConfig, EFMatCongruencyStimulusSet stimSet)
        {
            return new EFMatCorsiDistractorResponseItemViewConfig
            {
                sprite = StimulusSprite(stimSet: stimSet, itemConfig: itemConfig),
                color = StimulusColor(stimSet: stimSet, itemConfig: itemConfig)
            };
        }

        private Sprite StimulusSprite(EFMatCongruencyStimulusSet stimSet, EFMatCongruencyItemConfig itemConfig)
        {
            // Takes index 1 of the chosen image group, while the stimulus view takes index 0 from
            // the same kind of call.
            var ret = stimSet.GetImage(itemConfig.useImagesA, 1).sprite;
            return ret;
        }

        private Color StimulusColor(EFMatCongruencyStimulusSet stimSet, EFMatCongruencyItemConfig itemConfig)
        {
            // Every item gets Color.clear, whatever the stimulus set or item config.
            return Color.clear;
        }

        public void ShowEnabledState(bool enabled){}

        public void ShowSelectedState(int buttonIndex){}

        public void ResetSelectedState(){}

        #region Trial Feedback

        /// <summary>
        /// Hides both views and invokes done synchronously before returning, so the caller gets
        /// completion within the same call.
        /// </summary>
        public void PresentTrialFeedback(EFMatCongruencyFeedbackProperties properties, Action done)
        {
            _feedbacDone = done;
            ShowSubviews(show: false);
            FeedbackDone();
        }

        private void FeedbackDone()
        {
            // The callback is invoked before the field is cleared, whereas the stimulus view
            // clears its field first.
            _feedbacDone?.Invoke();
            _feedbacDone = null;
        }

        #endregion
    }
}
