/*
 * Countermanding stimulus view that hands its left and right stimulus slots to an item presenter,
 * built once on the first PreparePresent from the view's config and elements. Presenting shows the
 * container and asks the presenter to present, and dismissing cancels this view's coroutines and
 * hides the subviews. Feedback is forwarded to the presenter, and after the properties' duration
 * the stored done callback is invoked once and then cleared.
 */
using System;
using EFMat;
using EFMatCongruency;
using TaskPattern;
using UnityEngine;

namespace EFMatCountermanding
{
    public class EFMatCountermandingStimulusView : EFMatCongruencyStimulusView, ITaskTrialFeedback
    {
        private EFMatCountermandingStimulusItemPresenter _subviewsPresenter;
        Action<ITaskTrialFeedback> _feedbackDone;
        private EFMatCountermandingStimulusViewElements _elements
        {
            get
            {
                return Elements as EFMatCountermandingStimulusViewElements;
            }
        }

        private EFMatCountermandingStimulusViewConfig _config
        {
            get
            {
                return Config as EFMatCountermandingStimulusViewConfig;
            }
        }

        protected override void PreparePresent()
        {
            // Built only on the first prepare, so later changes to config or elements do not reach
            // the presenter.
            if (_subviewsPresenter == null)
            {
                _subviewsPresenter = new EFMatCountermandingStimulusItemPresenter()
                {
                    stimulusSet = _config.stimulusSet,
                    stimElementsLeft = _elements.stimAViewElements,
                    stimElementsRight = _elements.stimBViewElements,
                    stimulusConfig = _config.stimConfig,
                };
            }
        }

        protected override bool DoPresent()
        {
            _elements.container.gameObject.SetActive(true);
            _subviewsPresenter.Present();
            return false;
        }

        protected void DismissStims()
        {
            ShowSubviews(false);
        }

        protected override bool DoDismiss()
        {
            // Coroutines are cancelled before hiding so nothing this view scheduled runs after
            // dismissal.
            CancelCoroutines();

            DismissStims();

            return false;
        }

        private void ShowSubviews(bool show)
        {
            _subviewsPresenter.ShowSubviews(show);
        }

        public void PresentTrialFeedback(ITaskTrialFeedbackProperties properties, Action<ITaskTrialFeedback> done)
        {
            _feedbackDone = done;
            EFMatCongruencyFeedbackProperties p = properties as EFMatCongruencyFeedbackProperties;

            // A null callback is passed because this view's own timer, not the presenter, decides
            // when feedback ends.
            _subviewsPresenter.PresentTrialFeedback(p, null);

            RunAfterDelay(p.duration, FeedbackDone);
        }

        private void FeedbackDone()
        {
            _feedbackDone?.Invoke(this);
            _feedbackDone = null;
        }
    }

    public class EFMatCountermandingStimulusViewConfig : EFMatCongruencyStimulusViewConfig
    {
        public EFMat.EFMatCongruencyStimulusSet stimulusSet;
        public EFMatCongruencyItemConfig stimConfig;
        public float cueTime = 0.5f;
    }

    public class EFMatCountermandingStimulusViewElements : EFMatCongruencyStimulusViewElements
    {
        public EFMatCountermandingStimulusItemViewElements stimAViewElements;
        public EFMatCountermandingStimulusItemViewElements stimBViewElements;
    }
}
