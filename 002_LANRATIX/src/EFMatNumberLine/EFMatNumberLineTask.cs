/*
 * Drives each Number Line trial on top of GeneralTask. NextTrial points the item configurator at
 * the sequence algorithm's index and passes its rebuilt Stim and timing config to the trial's
 * views, and DoPretrial notifies the task view first. EvaluateTrial scores the response against
 * the configurator's current item, and the feedback carries that result plus progress. The logging
 * overrides feed the trial logger and accumulator, then finalize both.
 */
using System;
using UnityEngine;
using EFMat;
using TMPro;
using Rewired;
using SimpleFirebaseUnity.MiniJSON;
using Interfaces;
using Newtonsoft.Json;
using Serialization;
using Serialization.Pather;
using StageLib;
using TaskPattern;

namespace EFMatNumberLine
{
    public class EFMatNumberLineTask : GeneralTask
    {
        protected EFMatNumberLineItemConfigurator _itemConfigurator => ItemConfigurator as EFMatNumberLineItemConfigurator;
        protected EFMatNumberLineTaskConfig _taskConfig => Config as EFMatNumberLineTaskConfig;


        protected override void DoPretrial(ITaskTrial trial)
        {
            (TaskViewPresenter?.TaskView as ITrialLifecycleDelegate)?.TrialWillRun(trial);
            // Signals completion only after the task view's TrialWillRun has run.
            PretrialDone(trial);
        }

        protected override ITaskTrialResult EvaluateTrial(ITaskTrial trial, ITaskTrialOutput trialOutput)
        {

            // Uses the item selected by the trialIndex set in NextTrial, so the score matches the
            // item that was shown.
            EFMatNumberLineDatasetItem datasetItem = _itemConfigurator.Trial();
            ResponseOutput(trialOutput);

            // Extract data
            EFMatNumberLineResponderOutput response = ResponderOutput(trialOutput) as EFMatNumberLineResponderOutput;
            
            float selectedValue = response.selectedAnswer;

            // For WholeNumbers the dataset percent is multiplied by 1000, so 0.25 gives a target
            // of 250; other labels keep 0.25.
            float percentage = _taskConfig.numberSetLabel == EFMatNumberLineDatasetItem.NumberSetLabel.WholeNumbers
                ? datasetItem.percent * 1000
                : datasetItem.percent;
            
            // Replaces the difference and the error when the trial timed out.
            float noAnswerValue = -1;

            // Example: finalAnswer 300 against target 250 gives a difference of 50 and, with
            // numberLineMax 1000, an error of 5, so isCorrect is true unless the trial timed out.
            var taskResult = new EFMatNumberLineTaskTrialResult
            {
                presentationTime = EFMatNonITIPresentationTime,
                selectedPercent = selectedValue,
                targetValue = percentage,
                targetPercent = datasetItem.percent,
                firstAnswer = response.firstAnswer,
                finalAnswer = response.finalAnswer,
                stimAndAnswerDifference = response.timeOut ? noAnswerValue : response.finalAnswer - percentage,
                percentageAbsoluteError = response.timeOut ? noAnswerValue : PercentAbsoluteError(response.finalAnswer,percentage),
                firstClick = response.firstClick,
                responseTime = response.timeOut ? -1 : response.responseTime,
                isCorrect = !response.timeOut && IsCorrect(response.finalAnswer, percentage),
                perfectAnswer = response.selectedAnswer - datasetItem.percent == 0f,
                timeOut = response.timeOut
            };

            return taskResult;
        }

        
        /// <summary>
        /// Logic is currently scaling percent absolute error to total numberLine size,
        /// so it will be different for fractions/other with larger lineMax
        /// </summary>
        public float PercentAbsoluteError(float percentSelected, float percentAnswer)
        {
            // Gives the gap as a percent of numberLineMax: 0.40 against 0.25 on a max of 1 gives
            // about 15, as does 400 against 250 on a max of 1000. A zero max yields infinity or
            // NaN, and IsCorrect rejects both.
            return Mathf.Abs((percentSelected-percentAnswer)/_itemConfigurator.Stim.numberLineMax*100);
        }
        /// <summary>
        /// The 10 percent limit is inclusive, so an error of exactly 10 counts as correct.
        /// </summary>
        private bool IsCorrect(float selectedValue, float correctAnswer)
        {
            //Update: Percent Absolute Error is calculating different because whole numbers vs decimals 
            if (PercentAbsoluteError(selectedValue, correctAnswer) <= 10)
            {
                return true;
            }

            return false;
        }

        protected override ITaskTrialFeedbackProperties CreateTrialFeedbackProperties(ITaskTrialOutput trialOutput, ITaskTrialResult trialResult)
        {

            EFMatNumberLineTaskTrialResult trial = trialResult as EFMatNumberLineTaskTrialResult;

            return new EFMatNumberLineFeedbackProperties
            {
                timingConfig = _taskConfig.TimingConfig as EFMatNumberlineTimingConfig,
                isCorrect = trial.isCorrect,
                selectedPercent = trial.selectedPercent,
                targetPercent = trial.targetPercent,
                isTimeout = trial.timeOut,
                progress = Progress()
            };
        }

        private float Progress()
        {
            var algorithm = (Algorithm as SimpleSequenceAlgorithm);
            var algorithmValue = algorithm.GetValue() as SimpleSequenceAlgorithmValue;
            // Turns the zero-based index into a completed fraction: index 4 of 22 items gives
            // 5/22, about 0.23, and the last item gives 1.
            return (algorithmValue.SequenceIndex + 1f) / _taskConfig.dataset.Count;
        }

        protected override ITaskTrial NextTrial(ITaskTrial currentTrial, ITaskAlgorithmValue algorithmValue)
        {
            SimpleSequenceAlgorithmValue algoValue = algorithmValue as SimpleSequenceAlgorithmValue;

            // The index must be set before UpdateConfiguration, and both must come before the view
            // configs are built, because those read Stim.
            _itemConfigurator.trialIndex = algoValue.SequenceIndex;
            _itemConfigurator.UpdateConfiguration();

            // Returns the same trial object with fresh configs; a missing view is skipped.
            currentTrial.ResponseView()?.SetConfig(NextResponseViewConfig());
            currentTrial.StimulusView()?.SetConfig(NextStimulusViewConfig());

            return currentTrial;
        }
        
        protected virtual EFMatNumberLineStimulusViewConfig NextStimulusViewConfig()
        {
            var stim = _itemConfigurator;
            return new EFMatNumberLineStimulusViewConfig
            {
                itemConfig = stim.Stim,
                timingConfig = _taskConfig.TimingConfig as EFMatNumberlineTimingConfig
            };
        }

        /// <summary>
        /// Shares Stim and timing with the stimulus config and adds useSubmit.
        /// </summary>
        protected virtual EFMatNumberLineResponseViewConfig NextResponseViewConfig()
        {
            var stim = _itemConfigurator;
            return new EFMatNumberLineResponseViewConfig
            {
                timingConfig = _taskConfig.TimingConfig as EFMatNumberlineTimingConfig,
                itemConfig = stim.Stim,
                useSubmit = _taskConfig.useSubmit
            };
        }
        
        protected override void SetupLoggers()
        {
            (TrialLogger as EFMatTrialLogger).startTime = OldEFMatPresentationTime;
            (TrialLogger as EFMatTrialLogger).logName = "NumberLine";

            (TaskSummaryLogger as EFMatSummaryLogger).startTime = OldEFMatPresentationTime;
            (TaskSummaryLogger as EFMatSummaryLogger).logName = "NumberLine";

            // Without logging meta the loggers keep their name and start time but get no stage or
            // scripting info.
            var logMeta = _taskConfig?.LoggingMeta;
            if (logMeta == null) return;
            (TrialLogger as EFMatTrialLogger).serializedStageInfo = logMeta.serializedBatteryStageInfo;
            (TaskSummaryLogger as EFMatSummaryLogger).serializedScriptContext = logMeta.serializedScriptingContext;
        }
        
        /// <summary>
        /// Sets the configurator and config on the trial logger before AddResults logs TrialResult.
        /// </summary>
        protected override void LogTrialOutput(ITaskTrialOutput trialOutput)
        {
            (TrialLogger as EFMatNumberLineTrialLogger).SetItemAndTaskConfigurator(_itemConfigurator, _taskConfig);
            (TrialLogger as EFMatTrialLogger).AddResults(TrialResult, trialOutput);
        }

        /// <summary>
        /// Likewise sets the config on the accumulator before adding the result.
        /// </summary>
        protected override void AddResultsToAccumulator(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
        {
            (TaskAccumulator as EFMatNumberLineAccumulator).SetTaskConfig(_taskConfig);
            (TaskAccumulator as EFMatAccumulator).AddResults(taskTrialResult, trialOutput);
        }

        /// <summary>
        /// Ends the trial log first, then finalizes the summary with the accumulator's output.
        /// </summary>
        protected override void FinalizeLoggers()
        {
            (TrialLogger as EFMatTrialLogger).EndTrialLogger();
            (TaskSummaryLogger as EFMatSummaryLogger).Finalize((TaskAccumulator as EFMatAccumulator).Output());
        }
    }
}
