/*
 * Stroop trial stimulus screen. On present it shows its container and divider and has a presenter
 * show the left and right stimuli. On dismiss it cancels coroutines and hides the stimuli and
 * divider. Trial feedback goes to the presenter, whose single completion is passed to the caller
 * with this view as the argument.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using TaskPattern;
using EFMat;
using EFMatComparison;

namespace EFMatStroop {
  public class EFMatStroopStimulusView : EFMatComparisonStimulusView, ITaskTrialFeedback {

    protected EFMatStroopStimulusItemViewsPresenter _subviewsPresenter;
    protected Action<ITaskTrialFeedback> _feedbackDone;
    
    protected EFMatStroopStimulusViewElements _elements {
      get {
        return Elements as EFMatStroopStimulusViewElements;
      }
    }

    private EFMatStroopStimulusViewConfig _config {
      get {
        return Config as EFMatStroopStimulusViewConfig;
      }
    }

    protected override void PreparePresent() {
      // The presenter is built only on the first call, from the elements and config set at that
      // time.
      if (_subviewsPresenter == null) {
        _subviewsPresenter = new EFMatStroopStimulusItemViewsPresenter {
          stimElementsLeft = _elements.stimAViewElements,
          stimElementsRight = _elements.stimBViewElements,
          stimConfigLeft = _config.stimConfigLeft,
          stimConfigRight = _config.stimConfigRight,
          stimulusSet = _config.stimulusSet
        };
      }
    }

    protected override bool DoPresent() {
      _elements.container.gameObject.SetActive(true);
      ShowDivider(true);
      _subviewsPresenter.Present();
      return false;
    }

    private void DismissStims() {
      ShowSubviews(false);
    }

    protected override bool DoDismiss() {
      CancelCoroutines();
      DismissStims();
      ShowDivider(false);
      return false;
    }

    protected void ShowSubviews(bool show) {
      _subviewsPresenter.ShowSubviews(show);
    }

    protected void ShowDivider(bool show) {
      _elements.divider.gameObject.SetActive(show);
    }

    /// <summary>
    /// The explicit cast throws InvalidCastException for any other properties type.
    /// </summary>
    public void PresentTrialFeedback(ITaskTrialFeedbackProperties properties, Action<ITaskTrialFeedback> done) {
      _feedbackDone = done;
      _subviewsPresenter.PresentTrialFeedback((EFMatComparisonFeedbackProperties)properties, FeedbackDone);
    }

    private void FeedbackDone() {
      _feedbackDone?.Invoke(this);
      _feedbackDone = null;
    }
  }
}
