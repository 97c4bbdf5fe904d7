/*
 * Counts incorrect trials during practice. It reports failed practice once the count reaches the
 * config's remedial threshold; with a threshold of 3, the third miss marks the practice as failed.
 */
using UnityEngine;
using TaskPattern;
using EFMat;

namespace EFMatNumberLine {
	public class EFMatNumberLinePracticeTask : EFMatNumberLineTask, IPracticeTask, IAbortablePracticeTask {
		protected int practiceErrors = 0;

		protected override ITaskTrialResult EvaluateTrial(ITaskTrial trial, ITaskTrialOutput trialOutput) {
			EFMatNumberLineTaskTrialResult result = base.EvaluateTrial(trial, trialOutput) as EFMatNumberLineTaskTrialResult;
			if(!result.isCorrect)
				practiceErrors++;

			return result;
		}

		protected int PracticeMissCount() {
			return practiceErrors;
		}

		protected virtual bool FailedPractice() {
			return PracticeMissCount() >= _taskConfig.practiceErrorsForRemedial;
		}

		public override ITaskOutput TaskOutput() {
			return new EFMatTaskOutput{failedPractice = FailedPractice()};
		}

	}
}
