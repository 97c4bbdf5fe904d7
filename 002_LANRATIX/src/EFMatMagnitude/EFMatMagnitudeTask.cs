/*
 * Runs the magnitude comparison task. It builds each trial's left and right stimuli from the item
 * configurator, scores the chosen number, and marks switch trials. EvaluateTrial carries which
 * side was smaller from one trial to the next in two fields, so each trial must be evaluated once
 * and in order. Feedback properties come from the response output and the trial result. The
 * loggers and the accumulator receive the configurator's current trial data before each
 * AddResults.
 */
using System;
using UnityEngine;

using EFMat;
using EFMatComparison;
using TaskPattern;

using DG.Tweening;


namespace EFMatMagnitude
{
    public class EFMatMagnitudeTask : EFMatComparisonTask
    {
        protected override EFMatComparisonStimulusViewConfig NextStimulusViewConfig()
        {
            var itemConfigurator = _itemConfigurator as EFMatMagnitudeItemConfigurator;

            return new EFMatMagnitudeStimulusViewConfig
            {
                timingConfig = _taskConfig.TimingConfig as EFMatComparisonTimingConfig,
                stimConfigLeft = itemConfigurator.StimulusLeft,
                stimConfigRight = itemConfigurator.StimulusRight
            };
        }

        /// <summary>
        /// State kept across trials: whether the previous problem and the current problem had the
        /// smaller number on the left.
        /// </summary>
        bool previousProblemLeftIsSmaller = false;
        bool currentProblemLeftIsSmaller = false;

        protected override ITaskTrialResult EvaluateTrial(ITaskTrial trial, ITaskTrialOutput trialOutput)
        {
            var itemConfigurator = _itemConfigurator as EFMatMagnitudeItemConfigurator;

            itemConfigurator.Trial();

            ResponseOutput(trialOutput);

            var responderOutput = ResponderOutput(trialOutput) as EFMatMagnitudeResponderOutput;

            // Number1Value is treated as the left value and Number2Value as the right value.
            float value1 = itemConfigurator.Trial().numberPair.Number1Value;
            float value2 = itemConfigurator.Trial().numberPair.Number2Value;

            // switch trial only if the spatial layout changes between left versus right
            if (itemConfigurator.trialIndex > 0)
            {
                previousProblemLeftIsSmaller = currentProblemLeftIsSmaller;
                // Equal values count as the left side not being smaller.
                currentProblemLeftIsSmaller = value1 < value2 ? true : false;
            }
            else
            {
                currentProblemLeftIsSmaller = value1 < value2 ? true : false;
            }



            // Index 0 selects the first value, and any other index selects the second, including
            // -1 from a timeout. A timeout is scored incorrect either way.
            float selectedValue = responderOutput.tappedIndex == 0 ? value1 : value2;
            Debug.Log(_taskConfig.useSubmit);

            // Example: trial 1 shows 3 vs 5 (left is smaller) and trial 2 shows 7 vs 2 (right is
            // smaller), so trial 2 is a switch trial. The first trial is never a switch trial.
            return new EFMatMagnitudeTaskTrialResult
            {
                presentationTime = OldEFMatPresentationTime,
                responseTime = responderOutput.timedOut ? responderOutput.startTime : responderOutput.responseTime,
                isCorrect = responderOutput.timedOut ? false : itemConfigurator.IsCorrect(selectedValue),
                timedOut = responderOutput.timedOut,
                isSwitchTrial = itemConfigurator.trialIndex == 0 ? false : previousProblemLeftIsSmaller == currentProblemLeftIsSmaller ? false : true,
            };
        }

        protected override ITaskTrialFeedbackProperties CreateTrialFeedbackProperties(ITaskTrialOutput trialOutput, ITaskTrialResult trialResult)
        {
            // Despite its name, this variable holds the response output; its SelectedInt becomes
            // the highlighted index.
            var responseTime = ResponseOutput(trialOutput);
            var result = trialResult as EFMatMagnitudeTaskTrialResult;

            return new EFMatComparisonFeedbackProperties
            {
                timingConfig = _taskConfig.TimingConfig as EFMatComparisonTimingConfig,
                useSubmit = _taskConfig.useSubmit,
                selectedIndex = responseTime.SelectedInt,
                isCorrect = result.isCorrect,
                isPractice = false,
                timedOut = result.timedOut,
                progress = Progress(),
            };
        }

        protected override void SetupLoggers()
        {
            ((EFMatTrialLogger)TrialLogger).startTime = OldEFMatPresentationTime;
            ((EFMatTrialLogger)TrialLogger).logName = "MagnitudeComparison";

            ((EFMatSummaryLogger)TaskSummaryLogger).startTime = OldEFMatPresentationTime;
            ((EFMatSummaryLogger)TaskSummaryLogger).logName = "MagnitudeComparison";

            var loggingMeta = _taskConfig?.LoggingMeta;
            // Without logging meta, the start times and log names are set, but stage info and
            // script context stay unset.
            if (loggingMeta is null) return;


            ((EFMatTrialLogger)TrialLogger).serializedStageInfo = loggingMeta.serializedBatteryStageInfo;
            ((EFMatSummaryLogger)TaskSummaryLogger).serializedScriptContext = loggingMeta.serializedScriptingContext;
        }

        protected override void LogTrialOutput(ITaskTrialOutput trialOutput)
        {
            ((EFMatMagnitudeTrialLogger)TrialLogger).SetItemConfig((EFMatMagnitudeItemConfigurator)_itemConfigurator);
            TrialLogger.AddResults(TrialResult, trialOutput);
        }

        protected override void AddResultsToAccumulator(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
        {
            ((EFMatMagnitudeAccumulator)TaskAccumulator).SetTrialData(_itemConfigurator.Trial());
            TaskAccumulator.AddResults(taskTrialResult, trialOutput);
        }

        protected override void FinalizeLoggers()
        {
            ((EFMatTrialLogger)TrialLogger).EndTrialLogger();
            ((EFMatSummaryLogger)TaskSummaryLogger).Finalize(TaskAccumulator.Output());
        }
    }
}
