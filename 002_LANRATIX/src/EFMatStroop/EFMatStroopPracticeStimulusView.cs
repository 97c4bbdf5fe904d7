/*
 * Replaces the per-side highlight with a correct or incorrect panel for practice trials. It hides
 * the divider and both stimuli, shows the matching mark, and after feedbackTime seconds hides the
 * panel and reports completion.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using TaskPattern;
using EFMat;
using EFMatComparison;

namespace EFMatStroop {
  public class EFMatStroopPracticeStimulusView : EFMatStroopStimulusView, ITaskTrialFeedback {
    public EFMatPracticeFeedbackViewElements practiceFeedbackElements;

    /// <summary>
    /// Expects EFMatComparisonFeedbackProperties. The done callback is stored, invoked once by
    /// FeedbackDone, then cleared.
    /// </summary>
    public void PresentTrialFeedback(ITaskTrialFeedbackProperties properties, Action<ITaskTrialFeedback> done) {
      EFMatComparisonFeedbackProperties props = properties as EFMatComparisonFeedbackProperties;

      _feedbackDone = done;
      ShowDivider(false);
      ShowSubviews(false);

      practiceFeedbackElements.container.gameObject.SetActive(true);
      practiceFeedbackElements.correct.gameObject.SetActive(props.isCorrect);
      practiceFeedbackElements.incorrect.gameObject.SetActive(!props.isCorrect);

      RunAfterDelay(props.timingConfig.feedbackTime, FeedbackDone);
    }

    private void FeedbackDone() {
      practiceFeedbackElements.correct.gameObject.SetActive(false);
      practiceFeedbackElements.incorrect.gameObject.SetActive(false);
      practiceFeedbackElements.container.gameObject.SetActive(false);
      _feedbackDone?.Invoke(this);
      _feedbackDone = null;
    }
  }
}
