/*
 * Practice version of the flanker task. It counts incorrect trials and reports in its task output
 * whether that count reached the configured remedial threshold.
 */
using EFMat;
using TaskPattern;
using UnityEngine;

namespace EFMatFlanker
{
    public class EFMatFlankerPracticeTask : EFMatFlankerTask, IPracticeTask, IAbortablePracticeTask
    {
        protected int practiceErrors;

        protected override ITaskTrialResult EvaluateTrial(ITaskTrial trial, ITaskTrialOutput trialOutput)
        {
            EFMatFlankerTaskTrialResult result = base.EvaluateTrial(trial, trialOutput) as EFMatFlankerTaskTrialResult;
            // Each incorrect result adds one. Timeouts count as errors too, because the base
            // evaluation never marks a timed-out trial correct.
            if (!result.isCorrect) {
                practiceErrors++;
            }
            return result;
        }

        protected int PracticeMissCount() {
            return practiceErrors;
        }

        protected virtual bool FailedPractice() {
            // The test is inclusive: with practiceErrorsForRemedial at 3, three errors fail
            // practice and two errors pass.
            return PracticeMissCount() >= _taskConfig.practiceErrorsForRemedial;
        }

        public override ITaskOutput TaskOutput()
        {
            // Only failedPractice is set; the other output fields keep their defaults.
            return new EFMatTaskOutput { 
                failedPractice = FailedPractice()
            };
        }
    }
}
