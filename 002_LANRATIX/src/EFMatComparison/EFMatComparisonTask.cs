/*
 * Runs the number-comparison trials. Before each trial it tells the task view that the trial is
 * about to run. For the next trial it points the item configurator at the current sequence index
 * and gives the stimulus and response views fresh configs from the task config. Each answer is
 * scored against the current item's number pair. The result feeds the feedback properties with a
 * progress fraction, the EFMat trial logger and the accumulator. The loggers, accumulator and
 * algorithm must be the EFMat and SimpleSequence types this class casts to.
 */
using System;
using UnityEngine;
using TaskPattern;
using EFMat;
using RALNOFEN.Utility;

namespace EFMatComparison
{
    public class EFMatComparisonTask : GeneralTask
    {
        protected EFMatComparisonItemConfigurator _itemConfigurator => ItemConfigurator as EFMatComparisonItemConfigurator;

        protected EFMatComparisonTaskConfig _taskConfig => Config as EFMatComparisonTaskConfig;

        protected override void DoPretrial(ITaskTrial trial)
        {
            (TaskViewPresenter?.TaskView as EFMat.ITrialLifecycleDelegate)?.TrialWillRun(trial);
            // The view is notified before PretrialDone, so it presents and updates its progress
            // bar before the trial continues.
            PretrialDone(trial);
        }

        protected override ITaskTrialResult EvaluateTrial(ITaskTrial trial, ITaskTrialOutput trialOutput)
        {
            GeneralTaskResponseOutput responseOutput = ResponseOutput(trialOutput);
            EFMatComparisonResponderOutput responderOutput = ResponderOutput(trialOutput) as EFMatComparisonResponderOutput;

            EFMatComparisonNumberPair numberPair = _itemConfigurator.Trial().numberPair;
            // The correct index is 0 when Number1 is larger and 1 otherwise, so a tie makes 1
            // correct. For values 0.75 and 0.5, index 0 is the right answer.
            int selected = numberPair.Number1Value > numberPair.Number2Value ? 0 : 1;
            bool timedOut = responderOutput.timedOut;

            return new GeneralTaskTrialResult()
            {
                isCorrect = selected == responseOutput.SelectedInt,
                timedOut = timedOut
            };
        }

        protected override ITaskTrialFeedbackProperties CreateTrialFeedbackProperties(ITaskTrialOutput trialOutput, ITaskTrialResult trialResult)
        {
            GeneralTaskResponseOutput responseOutput = ResponseOutput(trialOutput);
            GeneralTaskTrialResult taskTrialResult = trialResult as GeneralTaskTrialResult;

            // isPractice is always false from this class.
            return new EFMatComparisonFeedbackProperties()
            {
                selectedIndex = responseOutput.SelectedInt,
                isCorrect = taskTrialResult.isCorrect,
                isPractice = false,
                timedOut = taskTrialResult.timedOut,
                progress = Progress()
            };
        }

        protected virtual float Progress() {
            SimpleSequenceAlgorithmValue algorithmValue = (Algorithm as SimpleSequenceAlgorithm).GetValue() as SimpleSequenceAlgorithmValue;
            // Fraction of items done, counting the current one. At SequenceIndex 4 of a 10-item
            // dataset it gives 0.5, and the last item gives 1.
            return (algorithmValue.SequenceIndex + 1f) / _taskConfig.dataset.Count;
        }

        protected override ITaskTrial NextTrial(ITaskTrial currentTrial, ITaskAlgorithmValue algorithmValue)
        {
            SimpleSequenceAlgorithmValue sequenceValue = algorithmValue as SimpleSequenceAlgorithmValue;
            // Set before UpdateConfiguration so the configurator works with the new index.
            _itemConfigurator.trialIndex = sequenceValue.SequenceIndex;
            _itemConfigurator.UpdateConfiguration();

            // The same trial object is returned; only its views are reconfigured, with configs
            // built fresh from the task config.
            currentTrial.Stimulus.Presenter.TaskView.SetConfig(NextStimulusViewConfig());
            currentTrial.Response.Responder.TaskView.SetConfig(NextResponseViewConfig());

            return currentTrial;
        }

        protected virtual EFMatComparisonStimulusViewConfig NextStimulusViewConfig()
        {
            var config = new EFMatComparisonStimulusViewConfig()
            {
                trialTimeoutTime = _taskConfig.trialTimeoutTime
            };

            return config;
        }

        protected virtual EFMatComparisonResponseViewConfig NextResponseViewConfig()
        {
            var config = new EFMatComparisonResponseViewConfig()
            {
                useSubmit = _taskConfig.useSubmit
            };
            return config;
        }

        protected override void SetupLoggers()
        {
            ((EFMatTrialLogger)TrialLogger).startTime = Epoch.Time;
            ((EFMatTrialLogger)TrialLogger).logName = "Comparison";
            ((EFMatSummaryLogger)TaskSummaryLogger).startTime = Epoch.Time;
            ((EFMatSummaryLogger)TaskSummaryLogger).logName = "Comparison";

            // Without LoggingMeta, the loggers keep their start time and name but get no stage or
            // scripting context.
            var loggingMeta = _taskConfig?.LoggingMeta;
            if (loggingMeta == null) return;

            ((EFMatTrialLogger)TrialLogger).serializedStageInfo = loggingMeta.serializedBatteryStageInfo;
            ((EFMatSummaryLogger)TaskSummaryLogger).serializedScriptContext = loggingMeta.serializedScriptingContext;
        }

        protected override void LogTrialOutput(ITaskTrialOutput trialOutput)
        {
            ((EFMatTrialLogger)TrialLogger).AddResults(TrialResult, trialOutput);
        }

        protected override void AddResultsToAccumulator(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
        {
            ((EFMatAccumulator)TaskAccumulator).AddResults(taskTrialResult, trialOutput);
        }

        /// <summary>
        /// The summary is finalized with the accumulator's output, so results must be added before
        /// this runs.
        /// </summary>
        protected override void FinalizeLoggers()
        {
            ((EFMatTrialLogger)TrialLogger).EndTrialLogger();
            ((EFMatSummaryLogger)TaskSummaryLogger).Finalize(((EFMatAccumulator)TaskAccumulator).Output());
        }
    }
}
