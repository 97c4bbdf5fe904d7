/*
 * Base view for one side's stimulus. It shows its container on present and runs the outline
 * feedback. The number and sprite subclasses extend DoPresent to fill in the content.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TaskPattern;
using EFMat;
using EFMatComparison;

namespace EFMatStroop {
  public class EFMatStroopStimulusItemView : GeneralTaskView {
    protected Action											_feedbackDone;

    protected EFMatStroopStimulusItemViewElements _elements {
      get {
        return Elements as EFMatStroopStimulusItemViewElements;
      }
    }

    protected EFMatStroopStimulusItemViewConfig _config {
      get {
        return Config as EFMatStroopStimulusItemViewConfig;
      }
    }

    protected override bool DoPresent() {
      _elements.container.gameObject.SetActive(true);
      return false;
    }

    public void Show(bool show) {
      _elements.container.gameObject.SetActive(show);
    }

    /// <summary>
    /// On timeout, lights the outline in the timeout color for duration seconds. In submit mode,
    /// schedules the finish with zero delay without lighting the outline. Otherwise, keeps the
    /// normal outline lit for duration seconds.
    /// </summary>
    public virtual void ShowFeedback(float duration, Action done, bool timedOut, bool useSubmit) {
      _feedbackDone = done;
      if (timedOut) {
        _elements.outline.gameObject.SetActive(true);
        TimeoutOutlineColor();
        RunAfterDelay(duration, FeedbackDone);

      } else if (useSubmit) {
        // no animation, but leave up feedback until FeedbackDone
        RunAfterDelay(0.0f, FeedbackDone);

      } else {
        _elements.outline.gameObject.SetActive(true);
        RunAfterDelay(duration, FeedbackDone);
      }
    }

    protected virtual void DismissFeedback() {
      _elements.outline.gameObject.SetActive(false);
    }

    private void FeedbackDone() {
      // Restores the normal color before hiding, so the next highlight does not start in the
      // timeout color, then reports completion.
      ResetOutlineColor();
      DismissFeedback();
      _feedbackDone?.Invoke();
    }

    private void TimeoutOutlineColor() {
      _elements.outline.color = _elements.timeoutOutlineColor;
    }

    private void ResetOutlineColor() {
      _elements.outline.color = _elements.outlineColor;
    }
  }
}
