/*
 * Counterpart of the response presenter for the single stimulus. The owning view fills the public
 * fields, then calls Present. Present creates the item view on the first call, shows it and
 * presents a config that combines the resolved sprite and color, the problemType label and timing.
 * Trial feedback hides the view, which also stops its timers, and calls back immediately.
 */
using System;
using UnityEngine;
using EFMat;
using EFMatCongruency;
using AppSupport;

namespace EFMatRuleSwitch {
    public class EFMatRuleSwitchStimulusItemPresenter {
		public EFMatCongruencyStimulusSet stimulusSet;
		public EFMatCongruencyItemConfig stimulusConfig;
		public EFMatRuleSwitchStimulusItemViewElements stimElements;
		/// <summary>
		/// Copied into the item view config; the item view reads its delay from
		/// ruleSwitchTimingConfig.preTaskTime instead.
		/// </summary>
		public double preTaskTime;
		public EFMatRuleSwitchTimingConfig ruleSwitchTimingConfig;

		private EFMatRuleSwitchStimulusItemView stimView;
		private Action _feedbacDone;

		public void Present() {
			Debug.Log(string.Format("[EFMatCountermandingStimulusItemPresenter] Present - stimulusSet: {0}\n", this.stimulusSet));
			
			CreateSubviews();
			this.ShowSubviews(true);
			PresentSubViews();
		}

		private void CreateSubviews() {
			// The view is created once and reused, so later changes to stimElements are not picked
			// up.
			if (this.stimView != null) {
				return;
			}
			this.stimView = CreateSubview(this.stimElements, this.stimulusConfig);
		}

		public void ShowSubviews(bool show) {
			this.stimView.Show(show);
		}

		/// <summary>
		/// Only binds elements; config arrives later through SetConfig in PresentSubview.
		/// </summary>
		private EFMatRuleSwitchStimulusItemView CreateSubview(EFMatRuleSwitchStimulusItemViewElements elements, EFMatCongruencyItemConfig itemConfig) {
			EFMatRuleSwitchStimulusItemView subview = new EFMatRuleSwitchStimulusItemView();
			subview.SetElements(elements);
			return subview;
		}

		private void PresentSubViews() {
			PresentSubview(this.stimView, this.SubviewConfig(this.stimulusConfig, this.stimulusSet));
		}

		private void PresentSubview(EFMatRuleSwitchStimulusItemView subview, EFMatRuleSwitchStimulusItemViewConfig itemConfig) {
			subview.SetConfig(itemConfig);
			subview.Present(null);
		}	
		
		private EFMatRuleSwitchStimulusItemViewConfig SubviewConfig(EFMatCongruencyItemConfig itemConfig, EFMatCongruencyStimulusSet stimSet) {
			EFMatRuleSwitchStimulusItemViewConfig subviewConfig = new EFMatRuleSwitchStimulusItemViewConfig{
				sprite = this.StimulusSprite(stimSet, itemConfig),
				typeIndicator = itemConfig.problemType,
				color = this.StimulusColor(stimSet, itemConfig),
				preTaskTime = this.preTaskTime,
				ruleSwitchTimingConfig = this.ruleSwitchTimingConfig
			};
	    	return subviewConfig;
		}

		private Sprite StimulusSprite(EFMatCongruencyStimulusSet stimSet, EFMatCongruencyItemConfig itemConfig) {
			// usesShapesA picks the shape set and shapesIndex the entry; the entry is cast to a
			// sprite item.
			var item = stimSet.GetShape(itemConfig.usesShapesA, itemConfig.shapesIndex);
			return (item as EFMatCongruencyStimulusSetItemSprite).sprite;
		}

		private Color StimulusColor(EFMatCongruencyStimulusSet stimSet, EFMatCongruencyItemConfig itemConfig) {
			// useColorsA picks the color set and colorsIndex the entry.
			IEFMatCongruencyStimulusSetItemColor item = stimSet.GetColor(itemConfig.useColorsA, itemConfig.colorsIndex) as IEFMatCongruencyStimulusSetItemColor;
			return item.color;
		}

		public void PresentTrialFeedback(EFMatCongruencyFeedbackProperties properties, Action done) {
			this._feedbacDone = done;
			// Hiding calls Stop on the view, which cancels any pending show or hide timer before
			// done runs.
			this.ShowSubviews(false);
			FeedbackDone();
		}

		private void FeedbackDone() {
			this._feedbacDone?.Invoke();
			// Cleared after invoking so a repeat call does not fire the callback twice.
			this._feedbacDone = null;
		}
	}
}
