/*
 * Practice version of the fluency task that counts wrong answers and reports in its task output
 * whether they reached the remedial threshold.
 */
using TaskPattern;
using UnityEngine;

namespace EFMatFluency
{
    public class EFMatFluencyPracticeTask : EFMatFluencyTask, IPracticeTask, IAbortablePracticeTask
    {
        protected int practiceErrors;

        protected override ITaskTrialResult EvaluateTrial(ITaskTrial trial, ITaskTrialOutput trialOutput)
        {
            EFMatFluencyTaskTrialResult result = base.EvaluateTrial(trial, trialOutput) as EFMatFluencyTaskTrialResult;
            // Every result whose isCorrect is false counts as an error.
            if (!result.isCorrect)
            {
                practiceErrors++;
            }
            return result;
        }

        protected int PracticeMissCount()
        {
            return practiceErrors;
        }

        protected virtual bool FailedPractice()
        {
            // Practice fails once errors reach the threshold. For example, with
            // practiceErrorsForRemedial at 3, three errors give true and two give false.
            return (PracticeMissCount() >= _taskConfig.practiceErrorsForRemedial);
        }

        public override ITaskOutput TaskOutput()
        {
            return new EFMat.EFMatTaskOutput
            {
                failedPractice = FailedPractice()
            };
        }
    }
}
