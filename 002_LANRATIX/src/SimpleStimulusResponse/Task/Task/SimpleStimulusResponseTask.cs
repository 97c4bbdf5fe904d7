/*
 * Drives a stimulus-response trial loop on top of GeneralTask. NextTrial asks the item
 * configurator for the next item and pushes fresh stimulus and response view configs into the
 * reused trial. EvaluateTrial turns the responder output into a result while logging the selected
 * and correct labels, and the logging hooks feed that result to the trial logger, accumulator and
 * summary logger. All settings come from the task config, whose TimingConfig must be a
 * SimpleStimulusResponseTaskTimingConfig for the casts here to succeed.
 */
using System.Linq;
using SimpleStimulusResponse.Task.DataSource.Dataset;
using SimpleStimulusResponse.Task.Feedback;
using SimpleStimulusResponse.Task.Feedback.Config;
using SimpleStimulusResponse.Task.Feedback.View;
using SimpleStimulusResponse.Task.ItemConfigurator;
using SimpleStimulusResponse.Task.Logging;
using SimpleStimulusResponse.Task.Logging.Events;
using SimpleStimulusResponse.Task.Response;
using SimpleStimulusResponse.Task.Stimulus;
using SimpleStimulusResponse.Task.Timing;
using TaskPattern;
using UnityEngine;

namespace SimpleStimulusResponse.Task.Task
{
    public class SimpleStimulusResponseTask : GeneralTask
    {
        /// <summary>
        /// Both properties cast on each read; a configurator or config of another type yields null,
        /// and the first member access then throws.
        /// </summary>
        protected SimpleStimulusResponseTaskItemConfigurator _itemConfigurator => ItemConfigurator as SimpleStimulusResponseTaskItemConfigurator;

        protected SimpleStimulusResponseTaskConfig _taskConfig => Config as SimpleStimulusResponseTaskConfig;

        protected override ITaskTrialResult EvaluateTrial(ITaskTrial trial, ITaskTrialOutput trialOutput)
        {
            var responseOutput = ResponseOutput(trialOutput);
            // The timeout flag comes from the responder output and the selected index from the
            // response output.
            var timedOut = (ResponderOutput(trialOutput) as SimpleStimulusResponseTaskResponderOutput).timedOut;
            var selectedInt = responseOutput.SelectedInt;

            // Indexes Responses with the selected index, so it has to lie within the current
            // response list; this event is logged before the validation events that IsCorrect
            // adds.
            _taskConfig.TrialEventLogger.LogEvent("selectedLabel", new SimpleStimulusResponseValueEvent(_itemConfigurator.Responses[selectedInt].labelResource.Label));

            var result = new SimpleStimulusResponseTaskTrialResult
            {
                isCorrect = IsCorrect(timedOut, selectedInt),
                timedOut = timedOut,
                selectedIndex = selectedInt
            };

            // Called only after the result, including IsCorrect's logging, has been built.
            _taskConfig.TrialEventLogger.ReceiveInstructions(_taskConfig.LoggingConfig.trialInstructions);

            return result;
        }

        protected virtual bool IsCorrect(bool timedOut, int selected)
        {
            // A timed-out trial is incorrect and short-circuits, so the dataset evaluator is not
            // consulted.
            var correct = !timedOut && _taskConfig.dataset.Evaluator.Evaluate(_itemConfigurator, selected);
            _taskConfig.TrialEventLogger.LogEvent("validation", new SimpleStimulusResponseTimeEvent(RALNOFEN.Utility.Epoch.Time));
            // Lists every response flagged correct regardless of the choice; for example, two
            // correct responses labeled red and blue log "red, blue".
            var corrects = string.Join(", ",
                                        _itemConfigurator.Responses
                                            .Where(r => r.responseData.isCorrect)
                                            .Select(r => r.labelResource.Label));
            _taskConfig.TrialEventLogger.LogEvent("correctLabel(s)", new SimpleStimulusResponseValueEvent(corrects));
            return correct;
        }

        /// <summary>
        /// Carries timeout, correctness, choice and the practice flag from the trial result and
        /// config into feedback, with the timing config cast to the task's own type.
        /// </summary>
        protected override ITaskTrialFeedbackProperties CreateTrialFeedbackProperties(ITaskTrialOutput trialOutput, ITaskTrialResult trialResult)
        {
            var srtTrialResult = (SimpleStimulusResponseTaskTrialResult)trialResult;
            return new SimpleStimulusResponseTaskFeedbackProperties
            {
                timingConfig = (SimpleStimulusResponseTaskTimingConfig)_taskConfig.TimingConfig,
                timedOut = srtTrialResult.timedOut,
                isCorrect = srtTrialResult.isCorrect,
                selectedIndex = srtTrialResult.selectedIndex,
                isPractice = _taskConfig.IsPractice
            };
        }

        protected override ITaskTrial NextTrial(ITaskTrial currentTrial, ITaskAlgorithmValue algorithmValue)
        {
            // TrialResult is null before the first evaluated trial, so the configurator is told
            // the last answer was correct; the algorithm value must be an
            // InfiniteSequenceAlgorithmValue or the cast throws.
            _itemConfigurator.UpdateConfiguration(
                new SimpleStimulusResponseTaskItemConfiguratorParams
                {
                    trialIndex = ((InfiniteSequenceAlgorithmValue)algorithmValue).SequenceIndex,
                    isCorrect = ((SimpleStimulusResponseTaskTrialResult)TrialResult)?.isCorrect ?? true
                }
            );

            // Once the configurator reports no item for this index, null is returned in place of a
            // trial.
            if (!_itemConfigurator.HasTrial)
            {
                return null;
            }

            // Reconfigures the same trial object rather than creating a new one; a missing view is
            // skipped by the null-conditional call.
            currentTrial.ResponseView()?.SetConfig(NextResponseViewConfig());
            currentTrial.StimulusView()?.SetConfig(NextStimulusViewConfig());
            return currentTrial;
        }

        protected virtual SimpleStimulusResponseTaskStimulusViewConfig NextStimulusViewConfig()
        {
            return new SimpleStimulusResponseTaskStimulusViewConfig
            {
                trialEventLogger = _taskConfig.TrialEventLogger,
                itemConfig = _itemConfigurator.Stim,
                timingConfig = (SimpleStimulusResponseTaskTimingConfig)_taskConfig.TimingConfig,
                practiceFeedbackConfig = _taskConfig.PracticeFeedbackConfig,
                assessmentFeedbackConfig = _taskConfig.AssessmentFeedbackConfig
            };
        }

        /// <summary>
        /// Labels keep the order of Responses, the same list EvaluateTrial indexes with the
        /// selected value.
        /// </summary>
        protected virtual SimpleStimulusResponseTaskResponseViewConfig NextResponseViewConfig()
        {
            return new SimpleStimulusResponseTaskResponseViewConfig
            {
                trialEventLogger = _taskConfig.TrialEventLogger,
                responseLabels = _itemConfigurator.Responses.Select(s => s.labelResource.Label).ToList(),
                practiceFeedbackConfig = _taskConfig.PracticeFeedbackConfig,
                assessmentFeedbackConfig = _taskConfig.AssessmentFeedbackConfig
            };
        }

        /// <summary>
        /// Hands the configurator and config to the trial logger on every trial, before AddResults.
        /// </summary>
        protected override void LogTrialOutput(ITaskTrialOutput trialOutput)
        {
            ((SimpleStimulusResponseTaskTrialLogger)TrialLogger).SetItemAndTaskConfigurator(_itemConfigurator, _taskConfig);
            ((SimpleStimulusResponseTaskTrialLogger)TrialLogger).AddResults(TrialResult, trialOutput);
        }

        protected override void SetupLoggers()
        {
            ((SimpleStimulusResponseTaskSummaryLogger)TaskSummaryLogger).logName = "SimpleStimulusResponseTask";
            ((SimpleStimulusResponseTaskSummaryLogger)TaskSummaryLogger).startTime = RALNOFEN.Utility.Epoch.Time;
            ((SimpleStimulusResponseTaskTrialLogger)TrialLogger).logName = "SimpleStimulusResponseTask";

            // The pattern also matches null. A config without logging meta stops here, leaving
            // event loggers, stage info and logging config unset on the trial logger and the
            // script context unset on the summary logger.
            if ((_taskConfig as ISimpleStimulusResponseTaskHasLoggingMeta)?.LoggingMeta is not {} meta)
            {
                return;
            }

            ((SimpleStimulusResponseTaskTrialLogger)TrialLogger).SetEventLoggers(
                (SimpleStimulusResponseEventLogger)_taskConfig.BeginEventLogger,
                (SimpleStimulusResponseEventLogger)_taskConfig.TrialEventLogger,
                (SimpleStimulusResponseEventLogger)_taskConfig.EndEventLogger);
            ((SimpleStimulusResponseTaskTrialLogger)TrialLogger).SetSerializedStageInfoAndScriptContext(meta.serializedBatteryStageInfo, meta.serializedScriptingContext);
            ((SimpleStimulusResponseTaskTrialLogger)TrialLogger).SetLoggingConfig(_taskConfig.LoggingConfig);
            ((SimpleStimulusResponseTaskSummaryLogger)TaskSummaryLogger).SetSerializedScriptContext(meta.serializedScriptingContext);
        }

        /// <summary>
        /// The config is set again on every trial before the results are added.
        /// </summary>
        protected override void AddResultsToAccumulator(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
        {
            ((SimpleStimulusResponseTaskAccumulator)TaskAccumulator).SetTaskConfig(_taskConfig);
            ((SimpleStimulusResponseTaskAccumulator)TaskAccumulator).AddResults(taskTrialResult, trialOutput);
        }

        /// <summary>
        /// Ends the trial logger before handing the accumulator's final output to the summary
        /// logger.
        /// </summary>
        protected override void FinalizeLoggers()
        {
            ((SimpleStimulusResponseTaskTrialLogger)TrialLogger).EndTrialLogger();
            ((SimpleStimulusResponseTaskSummaryLogger)TaskSummaryLogger).Finalize(((SimpleStimulusResponseTaskAccumulator)TaskAccumulator).Output());
        }
    }
}
