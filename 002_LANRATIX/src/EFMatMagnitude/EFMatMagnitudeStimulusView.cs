/*
 * Presents a magnitude pair: a divider plus left and right number items managed by a presenter.
 * PreparePresent builds the presenter from the elements and config, DoPresent shows everything,
 * and DoDismiss cancels coroutines and hides it all. Trial feedback goes to the presenter, whose
 * completion comes back here to call the stored callback with this view.
 */
using System;
using UnityEngine;

using EFMatComparison;
using TaskPattern;

namespace EFMatMagnitude
{
    public class EFMatMagnitudeStimulusView : EFMatComparisonStimulusView, ITaskTrialFeedback
    {
        protected EFMatMagnitudeStimulusItemViewPresenter _subviewsPresenter;
        protected Action<ITaskTrialFeedback> _feedbackDone;

        protected EFMatMagnitudeStimulusViewElements _elements => Elements as EFMatMagnitudeStimulusViewElements;
        EFMatMagnitudeStimulusViewConfig _config => Config as EFMatMagnitudeStimulusViewConfig;

        protected override void PreparePresent()
        {
            // Only the first presentation builds the presenter, so its elements and item config
            // fields come from the config current at that point.
            if (_subviewsPresenter == null)
            {
                _subviewsPresenter = new EFMatMagnitudeStimulusItemViewPresenter
                 {
                     stimElementsLeft = _elements.stimAViewElements,
                     stimElementsRight = _elements.stimBViewElements,
                     stimConfigLeft = _config.stimConfigLeft,
                     stimConfigRight = _config.stimConfigRight
                 };
            }
        }

        protected override bool DoPresent()
        {
            _elements.container.gameObject.SetActive(true);
            ShowDivider(true);
            _subviewsPresenter.Present();
            return false;
        }
   

        void DismissStims()
        {
            ShowSubviews(false);
        }


        protected override bool DoDismiss()
        {
            CancelCoroutines();
            DismissStims();
            ShowDivider(false);

            return false;
        }

        protected void ShowSubviews(bool show)
        {
            _subviewsPresenter.ShowSubviews(show);
        }

        protected void ShowDivider(bool show)
        {
            _elements.divider.gameObject.SetActive(show);
        }

        public void PresentTrialFeedback(ITaskTrialFeedbackProperties properties, Action<ITaskTrialFeedback> done)
        {
            _feedbackDone = done;
             // This is a direct cast, so properties of any other type throw InvalidCastException.
             _subviewsPresenter.PresentTrialFeedback((EFMatComparisonFeedbackProperties)properties, FeedbackDone);
        }


        void FeedbackDone()
        {
             _feedbackDone?.Invoke(this);
            // Clearing the callback makes later calls do nothing.
            _feedbackDone = null;
        }
    }
}
