/*
 * Collects a number-line response under a timeout. The timeout comes from the responder config's
 * timing, or is 15 seconds when no config of this type is set. On timeout the marker is sent home,
 * and the output holds sentinel values in place of the view's readings.
 */
using UnityEngine;
using TaskPattern;

namespace EFMatNumberLine {
	public class EFMatNumberLineResponder : GeneralTaskResponder {
		private EFMatNumberLineResponderConfig _config => Config as EFMatNumberLineResponderConfig;

		protected override bool CanTimeout() {
			return true;
		}

		protected override float TimeoutDurationInSeconds() {
			if(_config == null) return 15;
			
			Debug.Log($"[*] [EFMatNumberLineResponder] TimeoutDurationInSeconds - {_config.timingConfig.responseTime}\n");
			return _config.timingConfig.responseTime;
		}

		protected override void OnTimeout() {
			Debug.Log($"[*] [EFMatNumberLineResponder] OnTimeout\n");
			(TaskView as EFMatNumberLineResponseView).HandleTimeout();
		}

		protected override void DoFinishBegin() {
			Debug.Log($"[*] [EFMatNumberLineResponder] DoFinishBegin - TaskView: {TaskView}\n");
			// Base startup runs first; then the view is told, so it can show the submit button
			// disabled.
			base.DoFinishBegin();
			(TaskView as GeneralTaskResponseView)?.ResponderFinishedStartup();
		}

		protected override ITaskResponderOutput ConstructOutput(ITaskView sender) {
			EFMatNumberLineResponseView responseView = sender as EFMatNumberLineResponseView;

			// With no response before the timeout, selectedAnswer is 0 and the other answer and
			// timing fields are -1. Start and elapsed time are recorded either way.
			return new EFMatNumberLineResponderOutput {
				selectedAnswer = _noResponseTimeout ? 0f : responseView.GetSelectedChoiceValue(),
				firstClick = _noResponseTimeout ? -1 : responseView.GetFirstClick(),
				startTime = _startTime,
				elapsedTime = _elapsedTime,
				responseTime = _noResponseTimeout ? -1 : responseView.GetResponseTime(),
				firstAnswer = _noResponseTimeout ? -1 : responseView.GetFirstAnswer(),
				finalAnswer = _noResponseTimeout ? -1 : responseView.GetFinalAnswer(),
				timeOut = _noResponseTimeout
			};
		}
	}
}
