/*
 * Stimulus screen that wraps a reused item presenter. PreparePresent copies config and elements
 * into the presenter, and DoPresent activates the container and starts the timed stimulus.
 * Dismissal and trial feedback both cancel coroutines and hide the stimulus. Feedback completes
 * when the presenter calls back.
 */
using System;
using TaskPattern;
using EFMatCongruency;
using UnityEngine;

namespace EFMatRuleSwitch {
	public class EFMatRuleSwitchStimulusView : EFMatCongruencyStimulusView, ITaskTrialFeedback {
		private EFMatRuleSwitchStimulusItemPresenter _subviewsPresenter;
		
		private EFMatRuleSwitchStimulusViewElements _elements {
			get { return this.Elements as EFMatRuleSwitchStimulusViewElements; }
		}
		private EFMatRuleSwitchStimulusViewConfig _config {
			get { return this.Config as EFMatRuleSwitchStimulusViewConfig; }
		}

		private Action<ITaskTrialFeedback> _feedbackDone;

		protected override void PreparePresent() {
			// Create all helper objects needed to present stims
			if (this._subviewsPresenter == null) {
				this._subviewsPresenter = new EFMatRuleSwitchStimulusItemPresenter();
			} 
			this._subviewsPresenter.preTaskTime = this._config.preTaskTime;
			this._subviewsPresenter.stimulusSet = this._config.stimulusSet;
			this._subviewsPresenter.stimElements = this._elements.stimViewElements;
			this._subviewsPresenter.stimulusConfig = this._config.stimConfig;

			// The presenter is created once but refreshed here before every present.
			this._subviewsPresenter.ruleSwitchTimingConfig = this._config.ruleSwitchTimingConfig;
		}

		protected override bool DoPresent() {
			this._elements.container.gameObject.SetActive(true);
			this._subviewsPresenter.Present(); 
			return false;
		}

		protected void DismissStims() {
			this.ShowSubviews(false);
		}

		protected override bool DoDismiss() {
			// Cancelling before hiding keeps a pending timer from re-showing the image after
			// dismissal.
			this.CancelCoroutines();
			this.DismissStims();
			return false;
		}

		private void ShowSubviews(bool show) {
			this._subviewsPresenter.ShowSubviews(show);
		}

		public void PresentTrialFeedback(ITaskTrialFeedbackProperties properties, Action<ITaskTrialFeedback> done) {
			this._feedbackDone = done;
			CancelCoroutines();
			// The presenter hides the stimulus and calls FeedbackDone synchronously.
			this._subviewsPresenter.PresentTrialFeedback(null, this.FeedbackDone);
		}

		private void FeedbackDone() {
			// The field is cleared before invoking, so a callback that starts new feedback keeps
			// its own callback.
			var done = this._feedbackDone;
			this._feedbackDone = null;
			done?.Invoke(this);
		}
	}
}
