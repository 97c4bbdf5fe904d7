/*
 * Builds and drives the two response button views, A and B. The owning view fills the public
 * fields, then calls Present. Present creates the subviews on the first call, shows them, gives
 * each a sprite and color resolved from the stimulus set through its item config, and clears any
 * selection. Later calls switch the enabled or selected look. Trial feedback hides both views and
 * calls back at once.
 */
using System;
using UnityEngine;
using EFMat;
using EFMatCongruency;

namespace EFMatRuleSwitch {
    public class EFMatRuleSwitchResponseItemPresenter {
		public EFMatCongruencyStimulusSet stimulusSet;
		public EFMatCongruencyItemConfig responseAConfig;
		public EFMatCongruencyItemConfig responseBConfig;
		public EFMatRuleSwitchResponseItemViewElements responseAElements;
		public EFMatRuleSwitchResponseItemViewElements responseBElements;
		public EFMatRuleSwitchTimingConfig ruleSwitchTimingConfig;

		private EFMatRuleSwitchResponseItemView responseAView;
		private EFMatRuleSwitchResponseItemView responseBView;
		/// <summary>
		/// Holds the feedback callback until FeedbackDone invokes and clears it.
		/// </summary>
		private Action _feedbacDone;

		public void Present() {
			Debug.Log(string.Format("[EFMatRuleSwitchResponseItemPresenter] Present - stimulusSet: {0}\n", this.stimulusSet));
			
			// Must run before ShowSubviews and ResetSelectedState, which dereference both views.
			CreateSubviews();
			this.ShowSubviews(true);
			PresentSubViews();
			
			// Restores both buttons to their undarkened configured color, so no selection survives
			// into the new trial.
			ResetSelectedState();
		}

		private void CreateSubviews() {
			// Views are built once and reused across trials, so changes to the element fields
			// after the first Present have no effect.
			if (this.responseAView != null) {
				return;
			}
			this.responseAView = CreateSubview(this.responseAElements, this.responseAConfig);
			this.responseBView = CreateSubview(this.responseBElements, this.responseBConfig);
		}

		public void ShowSubviews(bool show) {
			this.responseAView.Show(show);
			this.responseBView.Show(show);
		}

		/// <summary>
		/// Only binds the scene elements; sprite and color are applied later through SetConfig in
		/// PresentSubview.
		/// </summary>
		private EFMatRuleSwitchResponseItemView CreateSubview(EFMatRuleSwitchResponseItemViewElements elements, EFMatCongruencyItemConfig itemConfig) {
			EFMatRuleSwitchResponseItemView subview = new EFMatRuleSwitchResponseItemView();
			subview.SetElements(elements);
			return subview;
		}

		private void PresentSubViews() {
			PresentSubview(this.responseAView, this.SubviewConfig(this.responseAConfig, this.stimulusSet));
			PresentSubview(this.responseBView,this.SubviewConfig(this.responseBConfig, this.stimulusSet));
		}

		private void PresentSubview(EFMatRuleSwitchResponseItemView subview, EFMatRuleSwitchResponseItemViewConfig itemConfig) {
			subview.SetConfig(itemConfig);
			subview.Present(null);
		}	
		
		/// <summary>
		/// Combines the sprite and color lookups into the per-button config that the item view
		/// renders.
		/// </summary>
		private EFMatRuleSwitchResponseItemViewConfig SubviewConfig(EFMatCongruencyItemConfig itemConfig, EFMatCongruencyStimulusSet stimSet) {
			EFMatRuleSwitchResponseItemViewConfig subviewConfig = new EFMatRuleSwitchResponseItemViewConfig{
				sprite = this.StimulusSprite(stimSet, itemConfig),
				color = this.StimulusColor(stimSet, itemConfig),
			};
	    	return subviewConfig;
		}

		private Sprite StimulusSprite(EFMatCongruencyStimulusSet stimSet, EFMatCongruencyItemConfig itemConfig) {
			// usesShapesA selects shape set A or B and shapesIndex picks the entry; the result is
			// cast to a sprite item.
			var item = stimSet.GetShape(itemConfig.usesShapesA, itemConfig.shapesIndex);
			return (item as EFMatCongruencyStimulusSetItemSprite).sprite;
		}

		private Color StimulusColor(EFMatCongruencyStimulusSet stimSet, EFMatCongruencyItemConfig itemConfig) {
			// Same scheme for color: useColorsA picks the set and colorsIndex picks the entry.
			IEFMatCongruencyStimulusSetItemColor item = stimSet.GetColor(itemConfig.useColorsA, itemConfig.colorsIndex) as IEFMatCongruencyStimulusSetItemColor;
			return item.color;
		}

		public void ShowEnabledState(bool enabled) {
			Debug.Log(string.Format("Show enabled state: {0}\n",enabled));
			this.responseAView.ShowEnabled(enabled);
			this.responseBView.ShowEnabled(enabled);
		}

		public void ShowSelectedState(int buttonIndex) {
			Debug.Log(string.Format("Show selected state: {0}\n",buttonIndex));
			// Index 0 maps to A and any other value maps to B. Only the chosen button is darkened;
			// the other keeps its current color.
			EFMatRuleSwitchResponseItemView view = buttonIndex == 0 ? this.responseAView : this.responseBView;
			view.ShowSelected(true);
		}

		public void ResetSelectedState() {
			this.responseAView.ShowSelected(false);
			this.responseBView.ShowSelected(false);
		}

		/// <summary>
		/// The properties argument is ignored. Both buttons are hidden and done is called
		/// synchronously before the method returns.
		/// </summary>
		public void PresentTrialFeedback(EFMatCongruencyFeedbackProperties properties, Action done) {
			this._feedbacDone = done;
			this.ShowSubviews(false);
			FeedbackDone();
		}

		private void FeedbackDone() {
			this._feedbacDone?.Invoke();
			// Clearing afterwards keeps a later FeedbackDone call from repeating the callback.
			this._feedbacDone = null;
		}
	}
}
