/*
 * Responder that always times out. The timeout comes from the rule-switch timing config, or 15
 * seconds when the config is missing or of another type. After startup it tells the response view
 * to begin enabling its buttons. Its output records the tapped index and response time, or -1 for
 * both on timeout.
 */
using TaskPattern;
using EFMatCongruency;
using UnityEngine;

namespace EFMatRuleSwitch {
	public class EFMatRuleSwitchResponder : EFMatCongruencyResponder {

		private EFMatRuleSwitchResponderConfig config 
		{
			get { return this.Config as EFMatRuleSwitchResponderConfig; }
		}

		protected override bool CanTimeout() {
			return true;
		}

		protected override float TimeoutDurationInSeconds() {
			if (this.config == null) {
				return 15.0f;
			}
			return this.config.ruleSwitchTimingConfig.responseTime;
		}

		protected override void DoFinishBegin() {
			Debug.Log(string.Format("[*] [EFMatRuleSwitchResponder] DoFinishBegin - TaskView: {0}\n", this.TaskView));

			// The view is notified only after base startup completes, so its enable delay starts
			// from that point.
			base.DoFinishBegin();

			(this.TaskView as GeneralTaskResponseView)?.ResponderFinishedStartup();
		}

		protected override ITaskResponderOutput ConstructOutput(ITaskView sender) {
			EFMatRuleSwitchResponseView responseView = sender as EFMatRuleSwitchResponseView;
			return new EFMatRuleSwitchResponderOutput() {
				startTime = this._startTime,
				elapsedTime = this._elapsedTime,
				responseTime = this._noResponseTimeout ? -1 : responseView.GetResponseTime(),
				tappedIndex = this._noResponseTimeout ? -1 : responseView.GetTappedIndex(),
				timedOut = this._noResponseTimeout
			};
		}
	}
}
