/*
 * Shows one numbered answer button and handles its dimming, its interactivity and a timed colour
 * flash. Presenting activates the container and sets the label from config. Dismissing hides the
 * button but leaves the container active. PresentFeedback swaps the button colour, then restores
 * it and calls back after the given delay.
 */
using System;

using UnityEngine;
using UnityEngine.UI;
using TMPro;

using RALNOFEN.Utility;
using TaskPattern;

namespace EFMatFluency
{
  public class EFMatFluencyResponseItemView : GeneralTaskView
  {
    private Action<ITaskView> _feedbackDone;
    private Color _buttonColor;

    private EFMatFluencyResponseItemViewElements _elements { get { return Elements as EFMatFluencyResponseItemViewElements; } }
    private EFMatFluencyResponseItemViewConfig _config { get { return Config as EFMatFluencyResponseItemViewConfig; } }

    protected override bool DoPresent() {
      _elements.container.gameObject.SetActive(true);

      UpdateView(_config.num, _config.isActive);

      return false;
    }
    protected override bool DoDismiss() {
      UpdateView(_config.num, false);

      return false;
    }

    private void UpdateView(int num, bool isActive) {
      _elements.button.gameObject.SetActive(isActive);
      
      if (!isActive) {
        return;
      }

      _elements.label.text = num.ToString();
    }

    public virtual void ShowEnabledStatus(bool enabled) {
      // Disabled buttons stay visible at 30% opacity. This only changes their look, while Enable
      // also toggles the Button component.
      _elements.canvasGroup.alpha = enabled ? 1f : 0.3f;
    }

    public virtual void Enable(bool enable) {
      ShowEnabledStatus(enable);
      _elements.button.enabled = enable;
    }

    public void PresentFeedback(Color color, float duration, Action<ITaskView> done) {
      _feedbackDone = done;
      // The current colour is saved so FeedbackDone can restore it once the delay ends.
      _buttonColor = _elements.button.image.color;

      _elements.button.image.color = color;
      _elements.canvasGroup.alpha = 1f;

      RunAfterDelay(duration, FeedbackDone);
    }

    private void FeedbackDone() {
      _elements.button.image.color = _buttonColor;
      _feedbackDone?.Invoke(this);
      _feedbackDone = null;
    }
  }
}
