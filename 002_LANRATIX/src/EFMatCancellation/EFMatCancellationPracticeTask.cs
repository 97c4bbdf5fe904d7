/*
 * Counts wrong practice trials and reports practice as failed once that count reaches the task
 * config's remedial threshold. Each trial is first scored by the base evaluation, and a result
 * whose isCorrect is false adds one error. TaskOutput builds a new output that carries only the
 * failed flag.
 */
using TaskPattern;

namespace EFMatCancellation
{
    public class EFMatCancellationPracticeTask : EFMatCancellationTask, IPracticeTask, IAbortablePracticeTask
    {
        protected int practiceErrors = 0;

        override protected ITaskTrialResult EvaluateTrial(ITaskTrial trial, ITaskTrialOutput trialOutput)
        {
            // The base result must be an EFMatCancellationTaskTrialResult, or reading isCorrect
            // throws.
            var ecrTrialResult = base.EvaluateTrial(trial, trialOutput) as EFMatCancellationTaskTrialResult;
            if (!ecrTrialResult.isCorrect)
            {
                practiceErrors++;
            }
            return ecrTrialResult;
        }

        protected int PracticeMissCount()
        {
            return practiceErrors;
        }

        protected virtual bool FailedPractice()
        {
            // The comparison uses >=, so a threshold of 3 fails at the third error, not the
            // fourth.
            return (PracticeMissCount() >= _taskConfig.practiceErrorsForRemedial);
        }

        override public ITaskOutput TaskOutput()
        {
            EFMat.EFMatTaskOutput taskOutput = new EFMat.EFMatTaskOutput();
            taskOutput.failedPractice = FailedPractice();
            return taskOutput;
        }
    }
}
