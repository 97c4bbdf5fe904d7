/*
 * Runs flanker trials on top of the congruency task. For each trial it builds the stimulus view
 * config from the task config and from the item configurator's target and distractor configs. It
 * evaluates the response by turning the tapped index or timeout into a direction, checking that
 * direction with the configurator, and marking a switch trial when the trial type differs from the
 * previous trial's. It also sets both loggers to the Flanker log name and, when present, the
 * logging metadata; passes the configurator to the trial logger and the current trial to the
 * accumulator before results are added; and finalizes both loggers with the accumulator's output.
 */
using EFMat;
using EFMatCongruency;
using TaskPattern;
using UnityEngine;

namespace EFMatFlanker
{
    public class EFMatFlankerTask : EFMatCongruencyTask
    {
        /// <summary>
        /// MAX is the starting value, used before any earlier trial has been recorded.
        /// </summary>
        private EFMatCongruencyDatasetItem.Direction previousDirection = EFMatCongruencyDatasetItem.Direction.MAX;
        private EFMatCongruencyDatasetItem.Direction currentDirection;

        private EFMatCongruencyDatasetItem.TrialType previousType = EFMatCongruencyDatasetItem.TrialType.MAX;
        private EFMatCongruencyDatasetItem.TrialType currentType;

        protected override EFMatCongruencyStimulusViewConfig NextStimulusViewConfig()
        {
            EFMatFlankerItemConfigurator itemConfigurator = _itemConfigurator as EFMatFlankerItemConfigurator;

            return new EFMatFlankerStimulusViewConfig {
                timingConfig = _taskConfig.TimingConfig as EFMatCongruencyTimingConfig,
                stimulusSet = _taskConfig.stimulusSet,
                targetConfg = itemConfigurator.targetConfg,
                distractorConfigs = itemConfigurator.distractorConfigs,
                usingJitter = _taskConfig.usingJitter,
                jitterAmount = _taskConfig.jitterAmount
            };
        }

        protected override ITaskTrialResult EvaluateTrial(ITaskTrial trial, ITaskTrialOutput trialOutput)
        {
            EFMatFlankerItemConfigurator itemConfigurator = _itemConfigurator as EFMatFlankerItemConfigurator;
            itemConfigurator.Trial();

            ResponseOutput(trialOutput);
            EFMatFlankerResponderOutput responderOutput = ResponderOutput(trialOutput) as EFMatFlankerResponderOutput;

            // From the second trial on, the last trial's direction and type move into the previous
            // fields before the current trial's values are read; on trial 0 only the current
            // fields are set.
            if (itemConfigurator.trialIndex > 0) {
                previousDirection = currentDirection;
                currentDirection = itemConfigurator.Trial().direction;

                previousType = currentType;
                currentType = itemConfigurator.Trial().trialType;
                
            } else {
                currentDirection = itemConfigurator.Trial().direction;
                currentType = itemConfigurator.Trial().trialType;
            }
            
            // A timeout maps to TIMEOUT, index 0 to LEFT and any other index to RIGHT.
            EFMatCongruencyDatasetItem.Direction response = (responderOutput.timedOut) ? EFMatCongruencyDatasetItem.Direction.TIMEOUT : ((responderOutput.tappedIndex == 0) ? EFMatCongruencyDatasetItem.Direction.LEFT : EFMatCongruencyDatasetItem.Direction.RIGHT);
            
            // A timeout is never correct and gets a response time of -1. Trial 0 is never a switch
            // trial; a later trial is a switch only when its type differs from the previous one,
            // so types X then Y give true and Y then Y give false.
            return new EFMatFlankerTaskTrialResult {
                presentationTime = EFMatNonITIPresentationTime,
                responseTime = (responderOutput.timedOut) ? -1d : responderOutput.responseTime,
                isCorrect = !responderOutput.timedOut && itemConfigurator.IsCorrect(response),
                isSwitchTrial = !(itemConfigurator.trialIndex == 0 || previousType == currentType),
                timedOut = responderOutput.timedOut,
                response = response,
            };
        }
        
        /// <summary>
        /// Both loggers start from OldEFMatPresentationTime and use the log name Flanker. The casts
        /// require the loggers to be the EFMat logger types.
        /// </summary>
        protected override void SetupLoggers()
        {
            ((EFMatTrialLogger)TrialLogger).startTime = OldEFMatPresentationTime;
            ((EFMatTrialLogger)TrialLogger).logName = "Flanker";
            
            ((EFMatSummaryLogger)TaskSummaryLogger).startTime = OldEFMatPresentationTime;
            ((EFMatSummaryLogger)TaskSummaryLogger).logName = "Flanker";

            // The pattern binds loggingMeta only when both the task config and its LoggingMeta are
            // non-null; otherwise the stage info and scripting context are left unset.
            if (_taskConfig?.LoggingMeta is not { } loggingMeta)
            {
                return;
            }
            ((EFMatTrialLogger)TrialLogger).serializedStageInfo = loggingMeta.serializedBatteryStageInfo;
            ((EFMatSummaryLogger)TaskSummaryLogger).serializedScriptContext = loggingMeta.serializedScriptingContext;
        }

        protected override void LogTrialOutput(ITaskTrialOutput trialOutput)
        {
            (TrialLogger as EFMatFlankerTrialLogger).SetItemConfig(_itemConfigurator as EFMatFlankerItemConfigurator);
            // The item configurator is handed to the trial logger first, so the logger has it when
            // this trial's results are added.
            TrialLogger.AddResults(TrialResult, trialOutput);
        }

        protected override void AddResultsToAccumulator(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput) {
            (TaskAccumulator as EFMatFlankerAccumulator).SetTrialData(_itemConfigurator.Trial());
            // The current trial is set on the accumulator before the results are added, so the
            // accumulator has it when they arrive.
            TaskAccumulator.AddResults(taskTrialResult, trialOutput);
        }

        /// <summary>
        /// Summary finalization uses the accumulator's output, so every trial's results must
        /// already have been added.
        /// </summary>
        protected override void FinalizeLoggers()
        {
            ((EFMatTrialLogger)TrialLogger).EndTrialLogger();
            ((EFMatSummaryLogger)TaskSummaryLogger).Finalize(TaskAccumulator.Output());
        }
    }
}
