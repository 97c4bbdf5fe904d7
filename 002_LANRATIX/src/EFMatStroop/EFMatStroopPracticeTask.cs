/*
 * Practice Stroop task that counts incorrect trials as each one is evaluated. It reports the task
 * as failed once that count reaches the config's practiceErrorsForRemedial threshold.
 */
using ModalPattern;
using EFMat;
using EFMatComparison;
using Engine;
using Analytics;
using TaskPattern;

namespace EFMatStroop {
  public class EFMatStroopPracticeTask : EFMatStroopTask, IPracticeTask, IAbortablePracticeTask {
    protected int practiceErrors;

    override protected ITaskTrialFeedbackProperties CreateTrialFeedbackProperties(ITaskTrialOutput trialOutput, ITaskTrialResult trialResult) {
      return base.CreateTrialFeedbackProperties(trialOutput, trialResult) as EFMatComparisonFeedbackProperties;
    }

    /// <summary>
    /// Each trial judged incorrect adds one to practiceErrors, which builds up over the task's
    /// trials.
    /// </summary>
    protected override ITaskTrialResult EvaluateTrial(ITaskTrial trial, ITaskTrialOutput trialOutput) {
      EFMatStroopTaskTrialResult trialResult = base.EvaluateTrial(trial, trialOutput) as EFMatStroopTaskTrialResult;
      if (!trialResult.isCorrect) {
        practiceErrors++;
      }
      return trialResult;
    }

    protected int PracticeMissCount() {
      return practiceErrors;
    }

    // override if different FailedPractice
    virtual protected bool FailedPractice() {
      // Reaching the threshold counts as failing: with a threshold of 3, two errors pass and three
      // fail.
      return PracticeMissCount() >= _taskConfig.practiceErrorsForRemedial;
    }

    public override ITaskOutput TaskOutput() {
      return new EFMatTaskOutput {
        failedPractice = FailedPractice()
      };
    }
  }
}
