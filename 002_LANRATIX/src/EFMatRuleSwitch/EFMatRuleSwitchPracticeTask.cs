/*
 * Counts incorrect practice trials and reports in the task output whether that count reached the
 * configured remedial threshold. Every evaluated trial passes through the counter before
 * TaskOutput is built, so the flag reflects all trials seen so far.
 */
using UnityEngine;
using TaskPattern;

namespace EFMatRuleSwitch {
    public class EFMatRuleSwitchPracticeTask : EFMatRuleSwitchTask, IPracticeTask, IAbortablePracticeTask {
        protected int practiceErrors = 0;

        /// <summary>
        /// Defers scoring to the base task and only adds to the error tally when the base marks the
        /// trial incorrect.
        /// </summary>
        protected override ITaskTrialResult EvaluateTrial(ITaskTrial trial, ITaskTrialOutput trialOutput) {
            EFMatRuleSwitchTaskTrialResult result = base.EvaluateTrial(trial, trialOutput) as EFMatRuleSwitchTaskTrialResult;
            if (!result.isCorrect) {
                practiceErrors++;
            }
            return result;
        }

        protected int PracticeMissCount() {
            return practiceErrors;
        }

        protected virtual bool FailedPractice() {
            // The comparison is inclusive: with mixedPracticeErrorsForRemedial at 3, two misses
            // give false and three give true.
            return PracticeMissCount() >= _taskConfig.mixedPracticeErrorsForRemedial;
        }

        public override ITaskOutput TaskOutput() {
            return new EFMat.EFMatTaskOutput {
                failedPractice = this.FailedPractice()
            };
        }
    }
}
