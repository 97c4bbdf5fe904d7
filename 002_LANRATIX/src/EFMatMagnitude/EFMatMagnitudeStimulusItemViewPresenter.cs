/*
 * Drives the left and right number views of one magnitude pair. Present builds both views on first
 * use, shows them, and applies stimConfigLeft and stimConfigRight as fresh configs each time.
 * PresentTrialFeedback highlights the selected side, or both sides on a timeout, and routes
 * completion through FeedbackDone. Present must run before ShowSubviews, which needs the views to
 * exist.
 */
using System;
using UnityEngine;
using EFMatComparison;

namespace EFMatMagnitude
{
    public class EFMatMagnitudeStimulusItemViewPresenter
    {
        private EFMatMagnitudeStimulusItemView stimLeftView;
        private EFMatMagnitudeStimulusItemView stimRightView;
        public EFMatMagnitudeStimulusItemViewElements stimElementsLeft;
        public EFMatMagnitudeStimulusItemViewElements stimElementsRight;
        public EFMatComparisonItemConfig stimConfigLeft;
        public EFMatComparisonItemConfig stimConfigRight;

        private Action _feedbacDone;

        public void Present()
        {
            CreateSubviews();
            ShowSubviews(true);
            PresentSubViews();
        }

        void CreateSubviews()
        {
            // The views are built once and reused; later calls only refresh their config and
            // content.
            if (stimLeftView != null) return;

            stimLeftView = CreateSubview(stimElementsLeft, stimConfigLeft);
            stimRightView = CreateSubview(stimElementsRight, stimConfigRight);
        }

        public void ShowSubviews(bool show)
        {
            stimLeftView.Show(show);
            stimRightView.Show(show);
        }

        EFMatMagnitudeStimulusItemView CreateSubview(EFMatMagnitudeStimulusItemViewElements elements, EFMatComparisonItemConfig itemConfig)
        {
            EFMatMagnitudeStimulusItemView stimView = new EFMatMagnitudeStimulusItemView();
            // Elements are attached when the view is created; the config is applied at each
            // presentation.
            stimView.SetElements(elements);

            return stimView;
        }

        void PresentSubViews()
        {
            PresentSubview(stimLeftView, SubviewConfig(stimConfigLeft));
            PresentSubview(stimRightView, SubviewConfig(stimConfigRight));
        }

        void PresentSubview(EFMatMagnitudeStimulusItemView subview, EFMatMagnitudeStimulusItemViewConfig itemConfig)
        {
            subview.SetConfig(itemConfig);
            subview.Present();
        }

        EFMatMagnitudeStimulusItemViewConfig SubviewConfig(EFMatComparisonItemConfig itemConfig)
        {
            return new EFMatMagnitudeStimulusItemViewConfig
            {
                itemConfig = itemConfig
            };
        }

        public void PresentTrialFeedback(EFMatComparisonFeedbackProperties properties, Action done)
        {
            _feedbacDone = done;

            // A selectedIndex of 0 picks the left view; any other value picks the right.
            var subview = properties.selectedIndex == 0 ? stimLeftView : stimRightView;

            // When both sides are highlighted, both call FeedbackDone. The first call runs done
            // and clears it, so done fires only once.
            if (properties.timedOut)
            {
                subview = stimLeftView;
                subview.ShowFeedback(properties.timingConfig.highlightTime, FeedbackDone, properties.timedOut, properties.useSubmit);
                subview = stimRightView;
                subview.ShowFeedback(properties.timingConfig.highlightTime, FeedbackDone, properties.timedOut, properties.useSubmit);
            }
            else
            {
                subview.ShowFeedback(properties.timingConfig.highlightTime, FeedbackDone, properties.timedOut, properties.useSubmit);
            }
        }

        void FeedbackDone()
        {
            _feedbacDone?.Invoke();
            // Clearing the callback turns the second side's completion into a no-op.
            _feedbacDone = null;
        }
    }
}
