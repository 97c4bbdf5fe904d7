/*
 * Adds practice feedback to the Corsi stimulus view. PresentTrialFeedback shows the feedback
 * container with either the correct or the incorrect mark, chosen by the properties. After the
 * given duration, FeedbackDone hides all three and returns this view to the caller's done
 * callback.
 */
using UnityEngine;
using System;
using TaskPattern;
using EFMat;

namespace EFMatCorsi
{
	public class EFMatCorsiPracticeStimulusView : EFMatCorsiStimulusView, ITaskTrialFeedback
	{
		public EFMatPracticeFeedbackViewElements practiceFeedbackElements;

		Action<ITaskTrialFeedback> _feedbackDone;

		public void PresentTrialFeedback (ITaskTrialFeedbackProperties properties, Action<ITaskTrialFeedback> done) {
			_feedbackDone = done;
			EFMatCorsiFeedbackProperties props = properties as EFMatCorsiFeedbackProperties;

			practiceFeedbackElements.container.gameObject.SetActive (true);
			practiceFeedbackElements.correct.gameObject.SetActive (props.isCorrect);
			practiceFeedbackElements.incorrect.gameObject.SetActive (!props.isCorrect);
			RunAfterDelay (props.duration, FeedbackDone);
		}

		private void FeedbackDone() {
			practiceFeedbackElements.correct.gameObject.SetActive (false);
			practiceFeedbackElements.incorrect.gameObject.SetActive (false);
			practiceFeedbackElements.container.gameObject.SetActive (false);
			if (_feedbackDone == null) {
				return;
			}
			// Clears the callback before invoking it, so it runs at most once and a new
			// PresentTrialFeedback started inside done keeps its own callback.
			Action<ITaskTrialFeedback> done = _feedbackDone;
			_feedbackDone = null;
			done (this);
		}
	}
}
