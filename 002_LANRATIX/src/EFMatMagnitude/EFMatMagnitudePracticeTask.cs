/*
 * Counts wrong practice answers and, at the end of the task, reports whether the count reached the
 * configured remedial threshold. EvaluateTrial increments the counter, and TaskOutput reads it
 * through FailedPractice.
 */
using EFMat;
using EFMatComparison;
using TaskPattern;

namespace EFMatMagnitude
{
	public class EFMatMagnitudePracticeTask : EFMatMagnitudeTask, IPracticeTask, IAbortablePracticeTask
	{
		protected int practiceErrors = 0;

		protected override ITaskTrialFeedbackProperties CreateTrialFeedbackProperties(ITaskTrialOutput trialOutput, ITaskTrialResult trialResult)
		{
			return base.CreateTrialFeedbackProperties(trialOutput, trialResult) as EFMatComparisonFeedbackProperties;
		}

		protected override ITaskTrialResult EvaluateTrial(ITaskTrial trial, ITaskTrialOutput trialOutput)
		{
			var trialResult = base.EvaluateTrial(trial, trialOutput) as EFMatMagnitudeTaskTrialResult;
			// A timeout also counts as an error, because the base result marks timed-out trials
			// incorrect.
			if (!trialResult.isCorrect) practiceErrors++;

			return trialResult;
		}

		protected int PracticeMissCount()
		{
			return practiceErrors;
		}

		protected virtual bool FailedPractice()
		{
			// Example: with practiceErrorsForRemedial set to 3, three misses return true and two
			// return false.
			return PracticeMissCount() >= _taskConfig.practiceErrorsForRemedial;
		}

		public override ITaskOutput TaskOutput()
		{
			return new EFMatTaskOutput
			{
				failedPractice = FailedPractice()
			};
		}
	}
}
