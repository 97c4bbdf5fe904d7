/*
 * Drives the two-choice response screen on top of the congruency response view. PreparePresent
 * copies the current config and elements into a presenter that is reused across trials. DoPresent
 * runs the base presentation and then the presenter. A choice arrives from a button or from a drag
 * dropped onto an item's container, and both paths end in TappedButton. TappedButton stamps the
 * time the responder later reads through GetClickTime.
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
using EFMatAccuracyFeedback;
using RALNOFEN.MonoBehaviours;
using UnityEngine.Events;
using RALNOFEN.Graphics;
using RALNOFEN.MonoBehaviours.UI;

namespace EFMatCorsiDistractor
{
    public class EFMatCorsiDistractorResponseView : EFMatCongruencyResponseView, ITaskTrialFeedback
    {
        protected Action<ITaskTrialFeedback> _feedbackDone;

        private EFMatCorsiDistractorResponseViewElements _elements => Elements as EFMatCorsiDistractorResponseViewElements;
        private EFMatCorsiDistractorResponseViewConfig _config => Config as EFMatCorsiDistractorResponseViewConfig;

        private EFMatCorsiDistractorResponseItemPresenter _presenter ;

        private Coroutine _delayedEnableCoroutine;

        int tapIndex;

        /// <summary>
        /// Set only in TappedButton and not reset per trial, so it holds the previous choice's time
        /// until a new choice arrives.
        /// </summary>
        double clickTime;

        protected override void PreparePresent()
        {
            // The presenter and its subviews persist across trials; only their inputs are
            // refreshed here.
            if (_presenter == null)
            {
                _presenter = new EFMatCorsiDistractorResponseItemPresenter();
            }
            _presenter.stimulusSet = _config.stimulusSet;
            _presenter.responseAConfig = _config.responseAConfig;
            _presenter.responseBConfig = _config.responseBConfig;
            _presenter.responseAElements = _elements.responseA;
            _presenter.responseBElements = _elements.responseB;
            _presenter.timingConfig = _config.timingConfig;
        }

        protected override bool DoPresent()
        {
            bool ret = base.DoPresent();

            _presenter.Present();


            return ret;
        }

        public override void ResponderFinishedStartup()
        {
            Debug.Log($"[*] [EFMatCorsiDistractorResponseView] ResponderFinishedStartup\n");
        }

        public void HandleTimeout()
        {
            // Cancel disables dragging before moving the object home, so OnMouseUp returns early
            // and a drop after timeout cannot register.
            _elements.dragAndDropper.Cancel();

        }

        void OnDragEnded()
        {
            // The dropper's current trigger overlap decides the target; with no overlap, the item
            // returns home and stays draggable.
            var selected = _elements.dragAndDropper.SelectedObject();
            if (selected == null)
            {
                _elements.dragAndDropper.ReturnToHome(0.33f);
                return;
            }
            var parent = selected.gameObject.transform.parent;
            int index = -1;

            // A target counts only when its direct parent is one of the two item containers.
            // Anything else leaves index at -1, and the object stays where it was dropped and
            // remains draggable.
            if (parent == _elements.responseA.container)
            {
                index = 0;
            }
            if (parent == _elements.responseB.container)
            {
                index = 1;
            }

            if (index >= 0)
            {
                _elements.dragAndDropper.ReturnToHome(0.0f);
                // Dragging is turned off before the choice is recorded, so a second drop cannot
                // answer the same trial.
                _elements.dragAndDropper.EnableDrag(false);

                TappedButton(index);
            }
        }

        private void UseDragAndDrop()
        {
            _elements.dragAndDropper.Init();
            // Only the end-drag callback is set; the null begin and drag callbacks are skipped by
            // the null-conditional calls.
            _elements.dragAndDropper.SetActions(null, null, OnDragEnded);
            _elements.dragAndDropper.EnableDrag(true);
        }

        protected override void AddListeners()
        {
            // Clears the old listeners first, so calling AddListeners again does not register a
            // tap twice.
            RemoveListeners();

            _elements.responseA.button.onClick.AddListener(() =>
            {
                TappedButton(index: 0);
            }
           );
            _elements.responseB.button.onClick.AddListener(() =>
            {
                TappedButton(index: 1);
            }
           );
        }

        protected override void RemoveListeners()
        {
            _elements.responseA.button.onClick.RemoveAllListeners();

            _elements.responseB.button.onClick.RemoveAllListeners();
        }

        /// <summary>
        /// Both the button path and the drop path pass through here, so clickTime and tapIndex
        /// always reflect the latest choice.
        /// </summary>
        protected override void TappedButton(int index)
        {
           
            clickTime = Epoch.Time;
            tapIndex = index;
            base.TappedButton(index);
        }

        public int GetTappedIndex() {
            return tapIndex;
        }


        #region Trial Feedback

        public void PresentTrialFeedback(ITaskTrialFeedbackProperties properties, Action<ITaskTrialFeedback> done)
        {
            _feedbackDone = done;
            _elements.container.gameObject.SetActive(false);
            FeedbackDone();
        }

        private void FeedbackDone()
        {
            _feedbackDone?.Invoke(this);
            _feedbackDone = null;
        }

        public double GetClickTime()
        {
            return clickTime;
        }

        #endregion
    }
}
