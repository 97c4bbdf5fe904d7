/*
 * Shows a flanker display of one target and four distractor images for a set time. Before
 * presenting, it creates one item view per image slot (only once) and adds the nine grid offsets
 * from -1 to 1 on each axis to a jitter bag. Each present takes the display time from the timing
 * config, assigns sprites from the stimulus set to the target and to the distractors in list
 * order, and optionally moves the jitter object by a bag offset scaled by the jitter amount. It
 * then starts a coroutine on the elements component that hides the stimuli when the time is up.
 * Dismissing stops that coroutine and hides the stimuli at once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using RALNOFEN.DataStructures.Generic;
using EFMat;
using EFMatCongruency;
using TaskPattern;
using UnityEngine;
using UnityEngine.UI;

namespace EFMatFlanker
{
    public class EFMatFlankerStimulusView : EFMatCongruencyStimulusView
    {
        /// <summary>
        /// Overwritten at the start of each present with the configured stimDisplayTime, so this
        /// initial value does not set the display time.
        /// </summary>
        private float _cueTime = 1f;
        protected EFMatFlankerStimulusViewElements _elements => Elements as EFMatFlankerStimulusViewElements;
        private EFMatFlankerStimulusViewConfig _config => Config as EFMatFlankerStimulusViewConfig;
        private Action<ITaskTrialFeedback> _trialFeedbackDone;
        private List<EFMatFlankerStimulusItemView> _distractorSubviews;
        private EFMatFlankerStimulusItemView _targetSubview;

        /// <summary>
        /// Source of the (x, y) jitter offsets, each component being -1, 0 or 1.
        /// </summary>
        private DepletableBag<(int, int)> jitterBag = new();

        protected override void PreparePresent()
        {
            CreateSubviews();

            // The nested loops add all nine combinations, from (-1, -1) through (0, 0) to (1, 1).
            for (int x = -1; x <= 1; x++) {
                for (int y = -1; y <= 1; y++) {
                    jitterBag.Add((x,y));
                }
            }
            jitterBag.AutoRefill = true;
        }

        private void CreateSubviews() {
            // The subviews are built once and reused on later presents.
            if (_distractorSubviews != null) {
                return;
            }

            _distractorSubviews = new List<EFMatFlankerStimulusItemView>();
            // Subviews are added in the order A1, A2, B1, B2, and distractorConfigs is matched to
            // them by index in that order.
            _distractorSubviews.Add(CreateSubview(_elements.distractorA1));
            _distractorSubviews.Add(CreateSubview(_elements.distractorA2));
            _distractorSubviews.Add(CreateSubview(_elements.distractorB1));
            _distractorSubviews.Add(CreateSubview(_elements.distractorB2));
            _targetSubview = CreateSubview(_elements.target);
        }

        private EFMatFlankerStimulusItemView CreateSubview(EFMatFlankerStimulusItemViewElements elements) {
            EFMatFlankerStimulusItemView subview = new EFMatFlankerStimulusItemView();
            subview.SetElements(elements);
            return subview;
        }

        private System.Collections.IEnumerator _timer;
        protected override bool DoPresent()
        {
            _cueTime = _config.timingConfig.stimDisplayTime;

            _elements.container.gameObject.SetActive(true);
            ShowSubviews(true);
            
            PresentSubview(_targetSubview, SubviewConfig(_config.stimulusSet, _config.targetConfg));
            // Distractor configs are applied by index, so distractorConfigs can hold at most four
            // items, one per distractor subview.
            for (int i = 0; i < _config.distractorConfigs.Count; i++)
            {
                PresentSubview(_distractorSubviews[i], SubviewConfig(_config.stimulusSet, _config.distractorConfigs[i]));
            }

            //SetJitter
            if (_config.usingJitter) {
                (int jitterX, int jitterY) = jitterBag.PopNext();
                // Example: offset (1, -1) with jitterAmount 0.4 puts the jitter object at local
                // position (0.4, -0.4, 0).
                _elements.jitterObject.localPosition = new Vector3((float)jitterX, (float)jitterY, 0);
                _elements.jitterObject.localPosition *= (float)_config.jitterAmount;
            }
            // Runs DismissStims after _cueTime seconds. The StopAllCoroutines inside cancels any
            // timer left over from an earlier present.
            RunFunctionAfterTime(_cueTime, DismissStims);
            return false;
        }
        
        private EFMatFlankerStimulusItemViewConfig SubviewConfig(EFMatCongruencyStimulusSet stimulusSet, EFMatCongruencyItemConfig itemConfig) {
            Sprite sprite = StimulusSprite(stimulusSet, itemConfig);

            return new EFMatFlankerStimulusItemViewConfig {
                sprite = sprite
            };
        }

        private Sprite StimulusSprite(EFMatCongruencyStimulusSet stimulusSet, EFMatCongruencyItemConfig itemConfig) {
            // useImagesA chooses between the set's two image groups and imagesIndex picks the item
            // within it. The item must be a sprite item, or the as-cast gives null before .sprite
            // is read.
            return (stimulusSet.GetImage(itemConfig.useImagesA, itemConfig.imagesIndex) as EFMatCongruencyStimulusSetItemSprite).sprite;
        }

        private void PresentSubview(EFMatFlankerStimulusItemView subview, EFMatFlankerStimulusItemViewConfig itemConfig)
        {
            subview.SetConfig(itemConfig);
            subview.Present();
        }

        public void RunFunctionAfterTime(float timeInSeconds, Action callback)
        {
            // Stopping every coroutine on the elements component first keeps a single timer
            // running, but it also stops any other coroutine started on that component.
            _elements.StopAllCoroutines();
            _elements.StartCoroutine(TimedCoroutine(timeInSeconds, callback));
        }

        public IEnumerator TimedCoroutine(float timeInSeconds, Action callback)
        {
            // Time.time is scaled game time, so the wait stretches or shrinks with Time.timeScale.
            float endTime = Time.time + timeInSeconds;

            // The do-while waits at least one frame even for zero or negative times, so the
            // callback never runs in the frame it was scheduled.
            do
            {
                yield return null;
            }
            while (Time.time < endTime);

            callback();
        }

        private void DismissStims() {
            Debug.Log("[EFMatFlankerStimulusView] DismissStims\n");
            ShowSubviews(false);
        }

        protected override bool DoDismiss()
        {
            // Cancels a pending dismissal timer so it cannot fire after this view has been
            // dismissed.
            _elements.StopAllCoroutines();
            DismissStims();
            return false;
        }

        protected void ShowSubviews(bool show) {
            // CreateSubviews must have run first; until then the distractor list is null.
            foreach (EFMatFlankerStimulusItemView subview in _distractorSubviews) {
                subview.Show(show);
            }
            _targetSubview.Show(show);
        }
    }
}
