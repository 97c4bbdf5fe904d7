/*
 * Drives a sequence of cancellation trials on top of the general task base. For each trial, the
 * configurator is pointed at the algorithm's sequence index, and the stimulus and response views
 * get fresh configs from it. Before each trial, the task-wide timer is started once and the base
 * pretrial waits for the inter-trial interval. After a response, the dataset evaluator scores the
 * tapped index sequence into hits, misses, false alarms and correctness, and the result feeds the
 * loggers and an accumulator. The task aborts once a started timer stops running.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TaskPattern;
using RALNOFEN.Utility;
using EFMat;

using Debug = UnityEngine.Debug;

namespace EFMatCancellation
{
	public class EFMatCancellationTask : GeneralTask
	{
		protected EFMatCancellationItemConfigurator _itemConfigurator
		{
			get
			{
				return ItemConfigurator as EFMatCancellationItemConfigurator;
			}
		}
		protected EFMatCancellationTaskConfig _taskConfig
		{
			get
			{
				return Config as EFMatCancellationTaskConfig;
			}
		}
		protected EFMatCancellationTimingConfig _timingConfig
		{
			get
			{
				return _taskConfig.TimingConfig as EFMatCancellationTimingConfig;
			}
		}

		public void Begin(Action<ITask> taskDone)
		{
			base.Begin(taskDone);
		}
		public void End()
		{
			base.End();
		}
		#region Base class method overrides
		protected override ITaskTrialResult EvaluateTrial(ITaskTrial trial, ITaskTrialOutput trialOutput)
		{
			ResponseOutput(trialOutput);
			EFMatCancellationResponderOutput responderOutput = (ResponderOutput(trialOutput) as EFMatCancellationResponderOutput);

			List<int> responseSequence = responderOutput.responseSequence;

			// Both perfectAnswer and isCorrect are set from IsCorrect on the same sequence.
			// lastSelectedIndex is -1 when nothing was tapped. A timed-out trial takes its end
			// time from the clock at evaluation instead of the responder's response time.
			return new EFMatCancellationTaskTrialResult() {
                hits = _taskConfig.dataset.Evaluator.GetHits(responseSequence),
                misses = _taskConfig.dataset.Evaluator.GetMisses(responseSequence),
                falseAlarms = _taskConfig.dataset.Evaluator.GetFalseAlarms(responseSequence),
                perfectAnswer = IsCorrect(responseSequence),
                timeOut = responderOutput.timedOut,
                lastSelectedIndex = responseSequence.Count > 0 ? responseSequence.Last() : -1,
                presentationTime = OldEFMatPresentationTime,
                endTime = responderOutput.timedOut ? Epoch.Time : responderOutput.responseTime,
                responseSequence = responseSequence,
                actionLog = responderOutput.actionLog,

                //EFMat Trial Logger
                isCorrect = IsCorrect(responseSequence),
                timedOut = responderOutput.timedOut
            };
		}
		/// <summary>
		/// Default scoring defers to the dataset evaluator; an override changes both perfectAnswer
		/// and isCorrect.
		/// </summary>
		virtual protected bool IsCorrect(List<int> buttonIndexesInOrderThatUserTappedThem)
        {
            return _taskConfig.dataset.Evaluator.Evaluate(buttonIndexesInOrderThatUserTappedThem);
        }

		/// <summary>
		/// Builds feedback with a duration of 1 and the result's isCorrect flag; the cast assumes
		/// the result came from EvaluateTrial.
		/// </summary>
		protected override ITaskTrialFeedbackProperties CreateTrialFeedbackProperties(ITaskTrialOutput trialOutput, ITaskTrialResult trialResult)
		{
			EFMatCancellationTaskTrialResult efMatCancelationResult = trialResult as EFMatCancellationTaskTrialResult;
			return new EFMatCancellationFeedbackProperties() {
				duration = 1f,
				isCorrect = efMatCancelationResult.isCorrect
			};
		}
		protected override void DoPretrial(ITaskTrial trial)
		{
            EFMatCancellationTaskView taskView = TaskViewPresenter.TaskView as EFMatCancellationTaskView;
            // All three checks keep the timer from restarting: it starts only before it has ever
            // been started, only when its duration is positive, and never while it is already
            // running.
            if (!taskView.TimerHasBeenStarted() && taskView.GetTimerDuration() > 0 && !taskView.TimerAlreadyRunning())
            {
                taskView.StartTimer();
            }
			// The base pretrial, and with it the trial, waits itiTime through a delayed call.
			CoroutineUtility.RunFunctionAfterTime(_timingConfig.itiTime, () => {
            	base.DoPretrial(trial);
			});
		}
		protected override bool ShouldAbortTask()
		{
			EFMatCancellationTaskView taskView = TaskViewPresenter.TaskView as EFMatCancellationTaskView;
			// This is true only when the timer was started and has since stopped running; before
			// the first start it is false.
			return taskView.TimerHasBeenStarted() && !taskView.TimerAlreadyRunning();
		}
		protected override void AbortTask(ITaskTrial trial)
		{
			base.AbortTask(trial);
			(TaskViewPresenter.TaskView as EFMatCancellationTaskView).KillTimer();
		}
		protected override ITaskTrial NextTrial(ITaskTrial currentTrial, ITaskAlgorithmValue algorithmValue)
		{
			SimpleSequenceAlgorithmValue simpleSequenceValue = algorithmValue as SimpleSequenceAlgorithmValue;
			
			// getNextViewConfigs
			_itemConfigurator.trialIndex = simpleSequenceValue.SequenceIndex;
			// UpdateConfiguration must run before the next two steps, because both config builders
			// read StimConfigs and Trial from the configurator.
			_itemConfigurator.UpdateConfiguration();
			
			// 4. Set the next Stim View Config
			currentTrial.StimulusView()?.SetConfig(NextStimulusViewConfig());
			
			// 5. Set the Next Response view Config
			currentTrial.ResponseView()?.SetConfig(NextResponseViewConfig());
			return currentTrial;
		}

		#region Shared View Responses

		/// <summary>
		/// Bundles the shared stimulus set, the configurator's current row configs and the task
		/// timing; call it only after UpdateConfiguration.
		/// </summary>
		protected virtual EFMatCancellationStimulusViewConfig NextStimulusViewConfig()
		{
			Debug.Log("[EFMatCancellationTask] NextStimulusViewConfig\n");
			EFMatCancellationItemConfigurator itemConfigurator = _itemConfigurator;
			EFMatCancellationStimulusViewConfig result = new EFMatCancellationStimulusViewConfig() {
				stimulusSet = _taskConfig.stimulusSet,
				rowConfig = itemConfigurator.StimConfigs,
				timingConfig = _timingConfig
			};
			return result;
		}
		/// <summary>
		/// Passes the configurator's current trial row, which the response view indexes by button,
		/// together with the feedback switch.
		/// </summary>
		protected virtual EFMatCancellationResponseViewConfig NextResponseViewConfig()
		{
			Debug.Log("[EFMatCancellationTask] NextResponseViewConfig\n");
			EFMatCancellationItemConfigurator itemConfigurator = _itemConfigurator;
			EFMatCancellationResponseViewConfig result = new EFMatCancellationResponseViewConfig() {
				timingConfig = _timingConfig,
				trial = itemConfigurator.Trial,
                showFeedback = _taskConfig.showFeedback
			};
			return result;
		}
		#endregion
		#endregion

		#region Logging

		protected override void SetupLoggers()
		{
			((EFMatTrialLogger)TrialLogger).startTime = OldEFMatPresentationTime;
			((EFMatTrialLogger)TrialLogger).logName = "Cancellation";

			((EFMatSummaryLogger)TaskSummaryLogger).startTime = OldEFMatPresentationTime;
			((EFMatSummaryLogger)TaskSummaryLogger).logName = "Cancellation";

			EFMatLoggingMeta loggingMeta = _taskConfig?.LoggingMeta;
        	// Start time and log name are set on both loggers even when there is no logging meta;
        	// the serialized stage info and script context are filled only when meta exists.
        	if(loggingMeta == null)
				return;
			((EFMatTrialLogger)TrialLogger).serializedStageInfo = loggingMeta.serializedBatteryStageInfo;
			((EFMatSummaryLogger)TaskSummaryLogger).serializedScriptContext = loggingMeta.serializedScriptingContext;
		}
		protected override void LogTrialOutput(ITaskTrialOutput trialOutput)
		{
			// The trial index comes from the algorithm's current value, so this must run while
			// that value still points at the logged trial.
			SimpleSequenceAlgorithmValue algoValue = Algorithm.GetValue() as SimpleSequenceAlgorithmValue;
			((EFMatCancellationTrialLogger)TrialLogger).SetTrialIndex(algoValue.SequenceIndex);

			((EFMatCancellationTrialLogger)TrialLogger).SetConfigurator(_itemConfigurator, _taskConfig);
        	TrialLogger.AddResults(TrialResult, trialOutput);
		}
		/// <summary>
		/// Refreshes the accumulator's task config before every add, so it is set even on the first
		/// trial.
		/// </summary>
		protected override void AddResultsToAccumulator(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
		{
			(TaskAccumulator as EFMatCancellationAccumulator).SetTaskConfig(_taskConfig);
			TaskAccumulator.AddResults(taskTrialResult, trialOutput);
		}
		/// <summary>
		/// The stim set type is set before Finalize, so the summary has it when it is built from
		/// the accumulator output.
		/// </summary>
		protected override void FinalizeLoggers()
		{
			((EFMatTrialLogger)TrialLogger).EndTrialLogger();
			(TaskSummaryLogger as EFMatCancellationSummaryLogger).SetStimSetType(_taskConfig.stimSetType);
        	((EFMatSummaryLogger)TaskSummaryLogger).Finalize(TaskAccumulator.Output());
		}
		#endregion
	}
}
