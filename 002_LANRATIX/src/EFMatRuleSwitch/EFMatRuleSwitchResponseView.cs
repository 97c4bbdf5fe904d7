/*
 * Two-button response screen. PreparePresent copies config and elements into a reused item
 * presenter, so it must run before DoPresent. DoPresent draws the buttons disabled. When the
 * responder reports that startup has finished, a coroutine re-enables them after
 * timingConfig.preTaskTime seconds. A tap records its index, cancels any pending enable and
 * disables both buttons, then hands off to the base view. Feedback completes immediately.
 */
using System;
using TaskPattern;
using EFMatCongruency;
using UnityEngine;

namespace EFMatRuleSwitch {
	public class EFMatRuleSwitchResponseView : EFMatCongruencyResponseView, ITaskTrialFeedback {

		private EFMatRuleSwitchResponseItemPresenter _subviewsPresenter;
		
		private EFMatRuleSwitchResponseViewElements _elements {
			get { return this.Elements as EFMatRuleSwitchResponseViewElements; }
		}
		private EFMatRuleSwitchResponseViewConfig _config {
			get { return this.Config as EFMatRuleSwitchResponseViewConfig; }
		}
		
		/// <summary>
		/// Last tapped index, read by the responder through GetTappedIndex; it keeps its value
		/// until the next tap.
		/// </summary>
		private int tapIndex;
		protected Action<ITaskTrialFeedback> _feedbackDone;

		/// <summary>
		/// Pending enable coroutine, kept so a tap or a restart can cancel it.
		/// </summary>
		private Coroutine _delayedEnableCoroutine;

		protected override void PreparePresent() {
			// Create all helper objects needed to present stims
			if (this._subviewsPresenter == null) {
				this._subviewsPresenter = new EFMatRuleSwitchResponseItemPresenter();
			} 
			
			this._subviewsPresenter.stimulusSet = this._config.stimulusSet;
			this._subviewsPresenter.responseAConfig = this._config.responseAConfig;
			this._subviewsPresenter.responseBConfig = this._config.responseBConfig;
			this._subviewsPresenter.responseAElements = this._elements.responseA;
			this._subviewsPresenter.responseBElements = this._elements.responseB;

			// The presenter is reconfigured on every present, so each trial's sprite and color
			// come from the current config.
			this._subviewsPresenter.ruleSwitchTimingConfig = this._config.timingConfig;
		}

		protected override bool DoPresent() {
			bool result = base.DoPresent();
			this._subviewsPresenter.Present(); 
			// Buttons start disabled, so taps before the enable delay ends are ignored.
			this.EnableButtons(false);
			return result;
		}

		public override void ResponderFinishedStartup() {
			Debug.Log(string.Format("[*] [EFMatRuleSwitchResponseView] ResponderFinishedStartup\n"));
			StartEnableDelay();
		}

		protected override void AddListeners() {
			// Removing first keeps repeated AddListeners calls from stacking duplicate handlers on
			// each button.
			this.RemoveListeners();
			
			this._elements.responseA.button.onClick.AddListener(
				() => { this.TappedButton(0); } );
			this._elements.responseB.button.onClick.AddListener(
				() => { this.TappedButton(1); } );
		}

		protected override void RemoveListeners() {
			this._elements.responseA.button.onClick.RemoveAllListeners();
			this._elements.responseB.button.onClick.RemoveAllListeners();
		}

		private void StartEnableDelay() {
			Debug.Log(string.Format("[*] STIM ViEW START ENABLE DISPLAY\n"));
			// Cancelling first means a second startup call restarts the timer rather than running
			// two.
			this.CancelEnableAfterDelay();
			Debug.Log(string.Format("[*] ENABLE DISPLAY -- {0}\n", this._config.timingConfig.preTaskTime));
			// For example, with preTaskTime at 1.5, both buttons become tappable 1.5 seconds after
			// the responder finishes startup.
			float pulseDuration = this._config.timingConfig.preTaskTime;
			this._delayedEnableCoroutine = this.RunAfterDelay(pulseDuration, this.EnableAferDelay);
		}

		private void EnableAferDelay() {
			Debug.Log(string.Format("[*] STIM ViEW START ENABLE DISPLAY FINISHED\n"));
			this.EnableButtons(true);
		}

		private void CancelEnableAfterDelay() {
			this.CancelCoroutine(this._delayedEnableCoroutine);
			this._delayedEnableCoroutine = null;
		}

		private void EnableButtons(bool enable) {
			Debug.Log(string.Format("[*] STIM ViEW ENABLE BUTTONS\n"));
			// Turning off the Button components blocks clicks; the presenter's alpha change only
			// affects the look.
			this._elements.responseA.button.enabled = enable;
			this._elements.responseB.button.enabled = enable;

			this._subviewsPresenter.ShowEnabledState(enable);
		}

		protected override void TappedButton(int index) {
			this.tapIndex = index;
			
			// Cancel any pending delays.
			this.CancelEnableAfterDelay();
			
			// Disabling right away prevents a second tap from being recorded in the same trial.
			this.EnableButtons(false);

			// tapIndex is set before the base call, so anything that call triggers reads the new
			// index.
			base.TappedButton(index);
		}

		public int GetTappedIndex() {
			return this.tapIndex;
		}

		/// <summary>
		/// Properties are ignored and done is called synchronously with this view.
		/// </summary>
		public void PresentTrialFeedback(ITaskTrialFeedbackProperties properties, Action<ITaskTrialFeedback> done) {
			this._feedbackDone = done;
			FeedbackDone();
		}

		private void FeedbackDone() {
			this._feedbackDone?.Invoke(this);
			this._feedbackDone = null;
		}
	}
}
