/*
 * Stimulus view that shows its container when presented. As trial feedback, it waits the duration
 * given in the feedback properties, then passes itself to the stored done callback.
 */
using System;
using RALNOFEN.Utility;
using UnityEngine;

namespace EFMatPasatPlus
{
	public class EFMatPasatPlusStimulusView : TaskPattern.GeneralTaskView, TaskPattern.ITaskTrialFeedback
	{
		private Action<TaskPattern.ITaskTrialFeedback> _trialFeedbackDone;
		
		private EFMatPasatPlusStimulusViewElements _elements { get {return this.Elements as EFMatPasatPlusStimulusViewElements; } }

		private EFMatPasatPlusStimulusViewConfig _config { get {return this.Config as EFMatPasatPlusStimulusViewConfig; } }

		protected override bool DoPresent()
		{
			this._elements.container.gameObject.SetActive(true);

			return false; // return true if took more than one frame
		}

		public void PresentTrialFeedback(TaskPattern.ITaskTrialFeedbackProperties properties, Action<TaskPattern.ITaskTrialFeedback> done)
		{
			// properties must be EFMatPasatPlusTrialFeebackProperties; any other type leaves the
			// as-cast null, and reading duration then throws.
			var feedbackProperties = properties as EFMatPasatPlusTrialFeebackProperties;
			
			// Retain the done delegate
			this._trialFeedbackDone = done;
			
			CoroutineUtility.RunFunctionAfterTime(feedbackProperties.duration, this.TrialFeedbackDone);
		}
		
		private void TrialFeedbackDone()
		{
			// The callback is cleared before it runs, so it fires at most once per feedback. A new
			// feedback started from inside it keeps its own callback.
			var trialFeedbackDone = this._trialFeedbackDone;
			this._trialFeedbackDone = null;
			
			trialFeedbackDone?.Invoke(this);
		}
	}
}
