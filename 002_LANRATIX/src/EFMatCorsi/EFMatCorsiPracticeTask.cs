/*
 * Extends the Corsi task for practice. Each trial the base evaluation marks incorrect adds one to
 * practiceErrors. The task output reports failed practice once that count reaches the configured
 * practiceErrorsForRemedial. Feedback properties come from the base, or are created fresh when the
 * base gives none of the Corsi type, with correctness copied from the result.
 */
using TaskPattern;
using GalagoStrings;
using EFMat;
using UnityEngine;

namespace EFMatCorsi
{
	/// <summary>
	/// Evaluates a task for a correct answer. Decides how many errors it takes to fail practice.
	/// </summary>
	public class EFMatCorsiPracticeTask : EFMatCorsiTask, IPracticeTask, IAbortablePracticeTask
	{
		/// <summary>
		/// Count of incorrect practice trials; it only grows.
		/// </summary>
		protected int practiceErrors;

		/*
		 * Evaluates a test for a correct answer.
		 */
		protected override ITaskTrialResult EvaluateTrial (ITaskTrial trial, ITaskTrialOutput trialOutput) {
			EFMatCorsiTaskTrialResult result = base.EvaluateTrial (trial, trialOutput) as EFMatCorsiTaskTrialResult;
			if (!result.isCorrect) {
				practiceErrors++;
			}
			UnityEngine.Debug.Log (string.Format("[EFMatCorsiPracticeTask] EvaluateTrial - correct: {0}\n", result.isCorrect));
			return result;
		}

		protected int PracticeMissCount() {
			return practiceErrors;
		}

		protected virtual bool FailedPractice () {
			// For example, a threshold of 2 fails after the second wrong trial; a threshold of 0
			// reports failure even with no errors.
			return PracticeMissCount () >= _taskConfig.practiceErrorsForRemedial;
		}

		public override ITaskOutput TaskOutput() {
			return new EFMatTaskOutput {
				failedPractice = FailedPractice ()
			};
		}

		protected override ITaskTrialFeedbackProperties CreateTrialFeedbackProperties (ITaskTrialOutput trialOutput, ITaskTrialResult trialResult) {
			EFMatCorsiFeedbackProperties props = base.CreateTrialFeedbackProperties (trialOutput, trialResult) as EFMatCorsiFeedbackProperties;
			if (props == null) {
				props = new EFMatCorsiFeedbackProperties ();
			}
			EFMatCorsiTaskTrialResult result = trialResult as EFMatCorsiTaskTrialResult;
			props.isCorrect = result.isCorrect;
			// Fixed 0.5 s feedback display, which the practice stimulus view waits out before
			// finishing.
			props.duration = 0.5f;
			return props;
		}
	}
}
