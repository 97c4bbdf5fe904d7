/*
 * Drives a row of response buttons as one group. PreparePresent builds one view per scene element,
 * once. Present numbers the views by position and shows them. Dismiss, ShowEnabledStatus and
 * feedback then act on every view. PreparePresent must run before the others, since they iterate
 * the view list it creates.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using TMPro;

using RALNOFEN.Utility;
using TaskPattern;

namespace EFMatFluency
{
  public class EFMatFluencyResponseItemPresenter
  {
    public EFMatFluencyItemConfig itemConfig;
    public List<EFMatFluencyResponseItemViewElements> buttons;

    private List<EFMatFluencyResponseItemView> _buttonViews;
    private Action _feedbackDone;

    public void PreparePresent() {
      CreateSubviews();
    }

    public void Present() {
      PresentSubviews();
    }

    public void Dismiss() {
      foreach (EFMatFluencyResponseItemView view in _buttonViews) {
        view.Dismiss();
      }
    }

    private void PresentSubviews() {
      // Buttons are numbered by list position, so with ten elements the labels read 0 to 9.
      int num = 0;

      for (int i = 0; i < _buttonViews.Count; i++) {
        EFMatFluencyResponseItemViewConfig config = _buttonViews[i].Config as EFMatFluencyResponseItemViewConfig;
        config.num = num;
        config.isActive = true;

        _buttonViews[i].SetConfig(config);

        _buttonViews[i].Present();

        num++;
      }
    }

    private void CreateSubviews() {
      // Views are built only once, so elements added to buttons later are not picked up.
      if (_buttonViews != null) {
        return;
      }

      _buttonViews = new List<EFMatFluencyResponseItemView>();

      for (int i = 0; i < buttons.Count; i++) {
        _buttonViews.Add(CreateSubview(buttons[i]));
      }
    }

    private EFMatFluencyResponseItemView CreateSubview(EFMatFluencyResponseItemViewElements elements) {
      EFMatFluencyResponseItemView view = new EFMatFluencyResponseItemView();

      view.SetElements(elements);
      view.SetConfig(new EFMatFluencyResponseItemViewConfig());

      return view;
    }

    public virtual void ShowEnabledStatus(bool enabled) {
      foreach (EFMatFluencyResponseItemView buttonView in _buttonViews) {
        buttonView.ShowEnabledStatus(enabled);
      }
    }

    public void PresentTrialFeedback(EFMatFluencyFeedbackProperties properties, Action done) {
      // The properties are not read here: done is stored and invoked at once, so feedback finishes
      // within this same call.
      _feedbackDone = done;
      FeedbackDone();
    }

    private void FeedbackDone(ITaskView sender = null) {
      _feedbackDone?.Invoke();
      _feedbackDone = null;
    }
  }
}
