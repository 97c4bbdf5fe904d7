/*
 * Runs the countermanding task as practice: each evaluated trial adds to an error or correct
 * tally, and the task output reports whether practice failed.
 */
using EFMat;
using TaskPattern;

namespace EFMatCountermanding
{
    public class EFMatCountermandingPracticeTask : EFMatCountermandingTask, IPracticeTask, IAbortablePracticeTask
    {
        protected int practiceErrors;
        protected int practiceCorrect;

        protected override ITaskTrialResult EvaluateTrial(ITaskTrial trial, ITaskTrialOutput trialOutput)
        {
            EFMatCountermandingTaskTrialResult result = base.EvaluateTrial(trial, trialOutput) as EFMatCountermandingTaskTrialResult;
            // The base result must be an EFMatCountermandingTaskTrialResult, because the as-cast
            // gives null for any other type.
            if (!result.isCorrect)
            { practiceErrors++; }
            else
            { practiceCorrect++; }
            return result;
        }

        protected int PracticeMissCount()
        {
            return practiceErrors;
        }

        protected virtual bool FailedPractice()
        {
            // This error-count rule is the default, and the single and mixed subclasses replace
            // it. With a threshold of 3, three errors fail practice and two pass.
            return PracticeMissCount() >= _taskConfig.mixedPracticeErrorsForRemedial;
        }

        public override ITaskOutput TaskOutput()
        {
            return new EFMatTaskOutput()
            {
                failedPractice = FailedPractice()
            };
        }
    }
}
