using UnityEngine;
using TaskPattern;
using EFMat;

namespace EFMatPasat
{
	public class EFMatPasatPracticeTask : EFMatPasatTask,
        IPracticeTask, IAbortablePracticeTask
	{
        protected int practiceErrors;

        protected override ITaskTrialResult EvaluateTrial(
            ITaskTrial trial,
            ITaskTrialOutput trialOutput
        )
        {
            var result = base.EvaluateTrial(trial, trialOutput);
            var matMethResult = result as EFMatPasatTaskTrialResult;

            if (!matMethResult.isCorrect)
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
            return PracticeMissCount() >= _taskConfig.practiceErrorsForRemedial;
        }

        public override ITaskOutput TaskOutput()
        {
            var output = new EFMatTaskOutput {
                failedPractice = FailedPractice(),
            };

            return output;
        }
	}
}
