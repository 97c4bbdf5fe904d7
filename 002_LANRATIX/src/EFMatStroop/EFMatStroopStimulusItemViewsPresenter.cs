/*
 * Builds and drives the left and right stimulus item views for one stimulus screen. Present
 * creates both views on first use, choosing a number or sprite view from each item config, and
 * shows them. It then gives each view a fresh config whose sprite is resolved from the stimulus
 * set. Feedback highlights the chosen side, or both sides on timeout, and passes a single
 * completion to the caller.
 */
using System;
using UnityEngine;
using ZENTANOR;
using EFMat;
using EFMatComparison;

namespace EFMatStroop {
  public class EFMatStroopStimulusItemViewsPresenter {
    public EFMatStroopStimulusItemViewElements						stimElementsLeft;
    public EFMatStroopStimulusItemViewElements						stimElementsRight;
    public EFMatStroopItemConfig													stimConfigLeft;
    public EFMatStroopItemConfig													stimConfigRight;
    public EFMatComparisonStimulusSet												stimulusSet;

    private EFMatStroopStimulusItemView                           stimLeftView;
    private EFMatStroopStimulusItemView                           stimRightView;
    private Action                                                _feedbacDone;

    public void Present() {
      CreateSubviews();
      ShowSubviews(true);
      PresentSubViews();
    }

    private void CreateSubviews() {
      // Only the left view is checked because both are created together. The view type is fixed by
      // the item configs at first creation.
      if (stimLeftView != null) {
        return;
      }
      stimLeftView = CreateSubview(stimElementsLeft, stimConfigLeft);
      stimRightView = CreateSubview(stimElementsRight, stimConfigRight);
    }

    /// <summary>
    /// Needs the views to exist, so Present must run before this.
    /// </summary>
    public void ShowSubviews(bool show) {
      stimLeftView.Show(show);
      stimRightView.Show(show);
    }

    private EFMatStroopStimulusItemView CreateSubview(EFMatStroopStimulusItemViewElements elements, EFMatStroopItemConfig itemConfig) {
      EFMatStroopStimulusItemView views;
      if (!itemConfig.isNumber) {
        views = new EFMatStroopStimulusSpriteItemView();
      } else {
        views = new EFMatStroopStimulusNumberItemView();
      }
      views.SetElements(elements);
      return views;
    }

    private void PresentSubViews() {
      PresentSubview(stimLeftView, SubviewConfig(stimulusSet, stimConfigLeft));
      PresentSubview(stimRightView, SubviewConfig(stimulusSet, stimConfigRight));
    }

    private void PresentSubview(EFMatStroopStimulusItemView subview, EFMatStroopStimulusItemViewConfig itemConfig) {
      subview.SetConfig(itemConfig);
      subview.Present(null);
    }

    private EFMatStroopStimulusItemViewConfig SubviewConfig(EFMatComparisonStimulusSet stimulusSet, EFMatStroopItemConfig itemConfig) {
      return new EFMatStroopStimulusItemViewConfig {
        sprite = StimulusSprite(stimulusSet, itemConfig),
        itemConfig = itemConfig
      };
    }

    /// <summary>
    /// Numbers take no sprite. Shapes come from GetShape(shapeIndex), and other items from
    /// GetImage(isLarge, imageIndex); a large item with imageIndex 2 uses GetImage(true, 2).
    /// </summary>
    private Sprite StimulusSprite(EFMatComparisonStimulusSet stimulusSet, EFMatStroopItemConfig itemConfig) {
      if (itemConfig.isNumber) {
        return null;
      }
      if (itemConfig.isShape) {
        return (stimulusSet.GetShape(itemConfig.shapeIndex) as EFMatComparisonStimulusSetItemSprite).sprite;
      }
      return (stimulusSet.GetImage(itemConfig.isLarge, itemConfig.imageIndex) as EFMatComparisonStimulusSetItemSprite).sprite;
    }
    
    /// <summary>
    /// selectedIndex 0 highlights the left view and any other value the right. On timeout both
    /// views share FeedbackDone; the first to finish invokes done and clears it, so the second call
    /// does nothing and done runs once.
    /// </summary>
    public void PresentTrialFeedback(EFMatComparisonFeedbackProperties properties, Action done) {
      _feedbacDone = done;
      EFMatStroopStimulusItemView view = properties.selectedIndex == 0? stimLeftView: stimRightView;
      if (properties.timedOut) {
        view = stimLeftView;
        view.ShowFeedback(properties.timingConfig.highlightTime, FeedbackDone, properties.timedOut, properties.useSubmit);
        view = stimRightView;
        view.ShowFeedback(properties.timingConfig.highlightTime, FeedbackDone, properties.timedOut, properties.useSubmit);
      } else {
        view.ShowFeedback(properties.timingConfig.highlightTime, FeedbackDone, properties.timedOut, properties.useSubmit);
      }
    }

    private void FeedbackDone() {
      _feedbacDone?.Invoke();
      _feedbacDone = null;
    }
  }
}
