/*
 * Runs numerical Stroop trials on top of the comparison task. For each trial it builds the
 * stimulus config from the item configurator's left and right stimuli. It then scores the response
 * by looking up the value of the tapped number, records timing, and flags switch trials by
 * comparing the current problem type with the previous one, held in fields across calls. Feedback,
 * logging and the accumulator all read the same item configurator, which must be an
 * EFMatStroopItemConfigurator. The loggers get the presentation time and the "NumericalStroop" log
 * name, and are finalized with the accumulator's output.
 */
using UnityEngine;
using TaskPattern;
using EFMat;
using EFMatComparison;

namespace EFMatStroop
{
    public class EFMatStroopTask : EFMatComparisonTask
    {

        private EFMatComparisonDatasetItem.ProblemType currentProblem;
        /// <summary>
        /// Its MAX start value is never used for a switch flag: trial index 0 always yields
        /// isSwitchTrial false, and later trials overwrite this field first.
        /// </summary>
        private EFMatComparisonDatasetItem.ProblemType previousProblem = EFMatComparisonDatasetItem.ProblemType.MAX;
        protected EFMatStroopTaskConfig _taskConfig
        {
            get
            {
                return this.Config as EFMatStroopTaskConfig;
            }
        }

        /// <summary>
        /// Any other configurator type makes the as-cast null, and the property reads below then
        /// fail.
        /// </summary>
        protected override EFMatComparisonStimulusViewConfig NextStimulusViewConfig()
        {

            
            EFMatStroopItemConfigurator e = this._itemConfigurator as EFMatStroopItemConfigurator;

            EFMatStroopStimulusViewConfig stroopConfig = new EFMatStroopStimulusViewConfig
            {
                timingConfig = _taskConfig.TimingConfig as EFMatComparisonTimingConfig,
                stimulusSet = _taskConfig.stimulusSet,
                stimConfigLeft = e.StimulusLeft,
                stimConfigRight = e.StimulusRight,
                trialTimeoutTime = _taskConfig.trialTimeoutTime,
            };

            
            return stroopConfig;
        }

        protected override ITaskTrialResult EvaluateTrial(ITaskTrial trial, ITaskTrialOutput trialOutput)
        {
            EFMatStroopItemConfigurator e = this._itemConfigurator as EFMatStroopItemConfigurator;
            e.Trial();
            ResponseOutput(trialOutput);
            EFMatStroopResponderOutput _responderOutput = ResponderOutput(trialOutput) as EFMatStroopResponderOutput;

            float tappedValue;
            float num1 = e.Trial().numberPair.Number1Value;
            float num2 = e.Trial().numberPair.Number2Value;
            // Shifts the problem types one step per trial: types A, A, B at indexes 0, 1, 2 give
            // switch flags false, false, true.
            if (e.trialIndex > 0)
            {
                previousProblem = this.currentProblem;
                this.currentProblem = e.Trial().problemType;
            } else
            {
                this.currentProblem = e.Trial().problemType;
            }

            // Index 0 picks Number1 and any other index picks Number2; IsCorrect then judges the
            // value picked.
            if (_responderOutput.tappedIndex == 0)
            {
                tappedValue = num1;
            } else
            {
                tappedValue = num2;
            }

            // On a timeout, responseTime is -1 and isCorrect is false whatever was tapped. The
            // first trial is never a switch trial.
            EFMatStroopTaskTrialResult output = new EFMatStroopTaskTrialResult
            {
                presentationTime = this.OldEFMatPresentationTime,
                responseTime = (_responderOutput.timedOut ? -1 : _responderOutput.responseTime),
                isCorrect = (!_responderOutput.timedOut) && e.IsCorrect(tappedValue),
                isSwitchTrial = e.trialIndex == 0 ? false : (previousProblem == currentProblem) ? false : true,
                timedOut = _responderOutput.timedOut
            };
            return output;

        }

        /// <summary>
        /// isPractice is always false here; the selection comes from the response output and the
        /// correctness from the evaluated result.
        /// </summary>
        protected override ITaskTrialFeedbackProperties CreateTrialFeedbackProperties(ITaskTrialOutput trialOutput, ITaskTrialResult trialResult)
        {
            GeneralTaskResponseOutput _responseOutput = ResponseOutput(trialOutput);
            EFMatStroopTaskTrialResult _trialResult = trialResult as EFMatStroopTaskTrialResult;

            EFMatComparisonFeedbackProperties props = new EFMatComparisonFeedbackProperties
            {
                timingConfig = _taskConfig.TimingConfig as EFMatComparisonTimingConfig,
                useSubmit = _taskConfig.useSubmit,
                selectedIndex = _responseOutput.SelectedInt,
                isCorrect = _trialResult.isCorrect,
                isPractice = false,
                timedOut = _trialResult.timedOut,
                progress = Progress()
            };
            return props;
        }

        #region Logging

        protected override void SetupLoggers()
        {
            ((EFMatTrialLogger)TrialLogger).startTime = this.OldEFMatPresentationTime;
            ((EFMatTrialLogger)TrialLogger).logName = "NumericalStroop";

            ((EFMatSummaryLogger)TaskSummaryLogger).startTime = this.OldEFMatPresentationTime;
            ((EFMatSummaryLogger)TaskSummaryLogger).logName = "NumericalStroop";

            // Without logging meta, the stage info and script context stay unset, while the name
            // and start time are already in place.
            var loggingMeta = _taskConfig?.LoggingMeta;
            if (loggingMeta == null)
            {
                return;
            }
            ((EFMatTrialLogger)TrialLogger).serializedStageInfo = loggingMeta.serializedBatteryStageInfo;
            ((EFMatSummaryLogger)TaskSummaryLogger).serializedScriptContext = loggingMeta.serializedScriptingContext;
        }

        /// <summary>
        /// The logger receives the configurator before AddResults so it can read the current
        /// trial's item.
        /// </summary>
        protected override void LogTrialOutput(ITaskTrialOutput trialOutput)
        {
            (TrialLogger as EFMatStroopTrialLogger).SetItemConfig(_itemConfigurator as EFMatStroopItemConfigurator);
            TrialLogger.AddResults(TrialResult, trialOutput);
        }

        /// <summary>
        /// The accumulator receives the current trial's item before the results are added.
        /// </summary>
        protected override void AddResultsToAccumulator(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
        {
            (TaskAccumulator as EFMatStroopAccumulator).SetTrialData(_itemConfigurator.Trial());
            TaskAccumulator.AddResults(taskTrialResult, trialOutput);
        }

        /// <summary>
        /// The trial log is closed before the summary is finalized from the accumulator's output.
        /// </summary>
        protected override void FinalizeLoggers()
        {
            ((EFMatTrialLogger)TrialLogger).EndTrialLogger();
            ((EFMatSummaryLogger)TaskSummaryLogger).Finalize(TaskAccumulator.Output());
        }
        #endregion
    }
}
