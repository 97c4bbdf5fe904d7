/*
 * Response view for practice trials that always passes isPractice true, so the number line shows
 * the dropped and target markers. It reports feedback done only when the line view's timer fires,
 * then clears the callback so it runs once.
 */
using System;
using UnityEngine;
using EFMat;
using TaskPattern;
using ZENTANOR;
using UnityEngine.UI;

namespace EFMatNumberLine {
	public class EFMatNumberLinePracticeResponseView : EFMatNumberLineResponseView, ITaskTrialFeedback {
		private bool isPractice = true;
		
		public void PresentTrialFeedback(ITaskTrialFeedbackProperties properties, Action<ITaskTrialFeedback> done) {
			_trialFeedbackDone = done;

			EFMatNumberLineFeedbackProperties feedbackProperties = properties as EFMatNumberLineFeedbackProperties;
			_numberLineView.ShowFeedback(feedbackProperties.targetPercent, feedbackProperties.selectedPercent, feedbackProperties.timingConfig.markDisplayTime, feedbackProperties.isTimeout, isPractice, PresentTrialFeedbackDone);

		}

		private void PresentTrialFeedbackDone() {
			_trialFeedbackDone?.Invoke(this);
			_trialFeedbackDone = null;
		}
	}
}
