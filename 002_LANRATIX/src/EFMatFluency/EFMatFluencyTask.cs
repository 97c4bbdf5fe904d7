/*
 * Runs the timed arithmetic fluency assessment on top of the general task loop. NextTrial advances
 * the item configurator by sequence index and reuses the current trial object with new stimulus
 * and response configs. DoPretrial starts a session timer once and waits an inter-trial interval.
 * ShouldAbortTask ends the task after that timer has run out. Each response is scored against the
 * configurator's answer, turned into feedback properties, and passed to the loggers and the
 * accumulator, which are finalized at the end.
 */
using RALNOFEN.Audio;
using RALNOFEN.Utility;

using TaskPattern;
using TaskLudens;
using TaskLudens.UI;
using EFMat;

namespace EFMatFluency
{
  public class EFMatFluencyTask : GeneralTask, IAssessmentTask
  {
    protected EFMatFluencyItemConfigurator _itemConfigurator {
      get {
        return ItemConfigurator as EFMatFluencyItemConfigurator;
      }
    }

    protected EFMatFluencyTaskConfig _taskConfig {
      get {
        return Config as EFMatFluencyTaskConfig;
      }
    }

    protected override ITaskTrialResult EvaluateTrial(ITaskTrial trial, ITaskTrialOutput trialOutput) {
      ResponseOutput(trialOutput);

      var output = ResponderOutput(trialOutput) as EFMatFluencyResponderOutput;
      double presentationTime = (trial.StimulusView() as ITaskStimulusTimesSource).GetPresentationTime();
      double responseTime = output.responseTime;
      // Reaction time is counted from the stimulus view's presentation timestamp. For example,
      // presented at 1000.0 and answered at 1002.5 gives 2.5.
      double reactionTime = output.responseTime - presentationTime;
      int correctAnswer = _itemConfigurator.Trial.answer;
      // A timed-out trial is never correct, whatever selectedAnswer holds.
      bool isCorrect = !output.timedOut && IsCorrect(output.selectedAnswer, correctAnswer);

      if (output.timedOut) {
        reactionTime = -1.0;
        responseTime = -1.0;
      }

      return new EFMatFluencyTaskTrialResult() {
        num1 = _itemConfigurator.Trial.num1,
        num2 = _itemConfigurator.Trial.num2,
        operationSymbol = _itemConfigurator.Trial.operationSymbol,
        setOfAnswerOptions = output.answerOptions,
        selectedAnswer = output.selectedAnswer,
        correctAnswer = correctAnswer,
        trialStartTime = OldEFMatPresentationTime,
        presentationTime = presentationTime,
        responseTime = responseTime,
        reactionTime = reactionTime,
        timedOut = output.timedOut,
        isCorrect = isCorrect,
      };
    }

    private bool IsCorrect(int selectedInt, int correctAnswer) {
      return selectedInt == correctAnswer;
    }

    protected override ITaskTrialFeedbackProperties CreateTrialFeedbackProperties(ITaskTrialOutput trialOutput, ITaskTrialResult trialResult) {
      var taskResponseOutput = ResponseOutput(trialOutput);
      GeneralTaskTrialResult taskTrialResult = trialResult as GeneralTaskTrialResult;

      // Feedback always lasts 0.5 and is never skipped. The selected and correct sums come from
      // the response output and the current item.
      return new EFMatFluencyFeedbackProperties {
        timingConfig = _taskConfig.TimingConfig as EFMatFluencyTimingConfig,
        duration = 0.5f,
        isCorrect = taskTrialResult.isCorrect,
        selectedSum = taskResponseOutput.SelectedInt,
        correctSum = _itemConfigurator.Trial.answer,
        skipFeedback = false,
      };
    }

    protected override void DoPretrial(ITaskTrial trial) {
      EFMatFluencyTimingConfig timingConfig = _taskConfig.TimingConfig as EFMatFluencyTimingConfig;
      EFMatFluencyTaskView taskView = TaskViewPresenter.TaskView as EFMatFluencyTaskView;

      // The timer starts only on the first pretrial that finds it unstarted, not running and with
      // a positive duration. With a zero duration it is never started, so ShouldAbortTask never
      // returns true.
      if (!taskView.TimerHasBeenStarted() && taskView.GetTimerDuration() > 0 && !taskView.TimerAlreadyRunning()) {
        taskView.StartTimer();
      }

      // base.DoPretrial is delayed by itiTime, so the next trial begins only after that wait.
      CoroutineUtility.RunFunctionAfterTime(timingConfig.itiTime, () => {
        base.DoPretrial(trial);
      });
    }

    protected override bool ShouldAbortTask() {
      EFMatFluencyTaskView taskView = TaskViewPresenter.TaskView as EFMatFluencyTaskView;
      // True only once the timer has been started and has since stopped running.
      return taskView.TimerHasBeenStarted() && !taskView.TimerAlreadyRunning();
    }

    protected override ITaskTrial NextTrial(ITaskTrial currentTrial, ITaskAlgorithmValue algorithmValue) {
      var algValue = algorithmValue as SimpleSequenceAlgorithmValue;

      // The configurator must be updated first, because both configs built below read its
      // StimulusItemConfig.
      _itemConfigurator.UpdateConfiguration(new GeneralTaskItemConfiguratorParams { trialIndex = algValue.SequenceIndex });

      // When no item config is left for this index, returning null ends the sequence.
      if (!_itemConfigurator.HasItemConfigs()) {
        return null;
      }

      (currentTrial.ResponseView() as EFMatFluencyResponseView)?.SetConfig(NextResponseViewConfig());
      (currentTrial.StimulusView() as EFMatFluencyStimulusView).SetConfig(NextStimulusViewConfig());

      // The same trial object is returned with its views reconfigured. A response view of another
      // type is skipped, but the stimulus view must be an EFMatFluencyStimulusView.
      return currentTrial;
    }

    protected virtual EFMatFluencyStimulusViewConfig NextStimulusViewConfig() {
      return new EFMatFluencyStimulusViewConfig {
        timingConfig = _taskConfig.TimingConfig as EFMatFluencyTimingConfig,
        itemConfig = _itemConfigurator.StimulusItemConfig,
        cueTime = _taskConfig.cueTime
      };
    }

    protected virtual EFMatFluencyResponseViewConfig NextResponseViewConfig() {
      return new EFMatFluencyResponseViewConfig {
        timingConfig = _taskConfig.TimingConfig as EFMatFluencyTimingConfig,
        itemConfig = _itemConfigurator.StimulusItemConfig,
      };
    }

    /// <summary>
    /// Start time and log name are set before the null checks, so they apply even with no config or
    /// logging meta. Stage info and script context need both.
    /// </summary>
    protected override void SetupLoggers() {
      ((EFMatTrialLogger)TrialLogger).startTime = OldEFMatPresentationTime;
      ((EFMatTrialLogger)TrialLogger).logName = "EFMatFluency";

      ((EFMatSummaryLogger)TaskSummaryLogger).startTime = OldEFMatPresentationTime;
      ((EFMatSummaryLogger)TaskSummaryLogger).logName = "EFMatFluency";

      if (_taskConfig == null) {
        return;
      }

      var scope = _taskConfig.LoggingMeta;
      if (scope is null) {
        return;
      }

      ((EFMatTrialLogger)TrialLogger).serializedStageInfo = scope.serializedBatteryStageInfo;
      ((EFMatSummaryLogger)TaskSummaryLogger).serializedScriptContext = scope.serializedScriptingContext;
    }

    /// <summary>
    /// SetItemConfig runs before AddResults, giving the logger the current item when results are
    /// added.
    /// </summary>
    protected override void LogTrialOutput(ITaskTrialOutput trialOutput) {
      ((EFMatFluencyTrialLogger)TrialLogger).SetItemConfig(_itemConfigurator);
      ((EFMatTrialLogger)TrialLogger).AddResults(TrialResult, trialOutput);
    }

    protected override void AddResultsToAccumulator(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput) {
      ((EFMatFluencyAccumulator)TaskAccumulator).SetTrialData(_itemConfigurator);
      ((EFMatAccumulator)TaskAccumulator).AddResults(taskTrialResult, trialOutput);
    }

    /// <summary>
    /// Trial logging ends before the summary is finalized with the accumulator's output.
    /// </summary>
    protected override void FinalizeLoggers() {
      ((EFMatTrialLogger)TrialLogger).EndTrialLogger();
      ((EFMatSummaryLogger)TaskSummaryLogger).Finalize(((EFMatAccumulator)TaskAccumulator).Output());
    }
  }
}
