/*
 * Counts the practice trials that were answered wrongly. Each evaluated trial whose result is not
 * correct adds one. The task output reports failedPractice once that count reaches the configured
 * remedial threshold.
 */
using UnityEngine;
using TaskPattern;
using EFMat;

namespace EFMatPasat
{
	public class EFMatPasatPracticeTask : EFMatPasatTask,
        IPracticeTask, IAbortablePracticeTask
	{
        /// <summary>
        /// Number of evaluated trials marked incorrect, raised in EvaluateTrial.
        /// </summary>
        protected int practiceErrors;

        protected override ITaskTrialResult EvaluateTrial(
            ITaskTrial trial,
            ITaskTrialOutput trialOutput
        )
        {
            var result = base.EvaluateTrial(trial, trialOutput);
            var trialResult = result as EFMatPasatTaskTrialResult;

            if (!trialResult.isCorrect)
            {
                practiceErrors += 1;
            }

            return result;
        }

        protected int PracticeMissCount()
        {
            return practiceErrors;
        }

        protected virtual bool FailedPractice()
        {
            // The threshold is inclusive: with practiceErrorsForRemedial 3, three misses return
            // true and two return false.
            return PracticeMissCount() >= _taskConfig.practiceErrorsForRemedial;
        }

        public override ITaskOutput TaskOutput()
        {
            // The output carries only the practice outcome.
            var output = new EFMatTaskOutput {
                failedPractice = FailedPractice(),
            };

            return output;
        }
	}
}
