/*
 * Scores countermanding trials and passes the results to the loggers and the accumulator. For each
 * trial it takes the current item from the configurator and updates the current and previous
 * stimulus to decide whether the trial is a switch. It then turns the response into a direction
 * and checks it against the stimulus type. It also builds the stimulus view config from the task
 * config and the configurator's stimulus config, sets logger names and start times, and finalizes
 * the loggers with the accumulator's output.
 */
using UnityEngine;

using TaskPattern;

namespace EFMatCountermanding
{
	/// <summary>
	/// The countermanding task.
	/// It coordinates a countermanding item responder, stimulus item view, and coresponding component and contains
	/// a configurator object that determines the composition of the items as well as how to handle inputs
	/// and generate trial results.
	/// </summary>
	public class EFMatCountermandingTask : EFMatCongruency.EFMatCongruencyTask
	{
		EFMatCongruency.EFMatCongruencyDatasetItem.Stim currentStim;
		/// <summary>
		/// Starts at MAX so that no real stimulus matches it before a previous one is recorded.
		/// </summary>
		EFMatCongruency.EFMatCongruencyDatasetItem.Stim previousStim = EFMatCongruency.EFMatCongruencyDatasetItem.Stim.MAX;
		protected int practiceWrongAnswers = 0;

		protected override ITaskTrialResult EvaluateTrial(ITaskTrial trial, ITaskTrialOutput trialOutput)
		{
			var outp = ResponseOutput(trialOutput);
			var responderOut = ResponderOutput(trialOutput) as EFMatCountermandingResponderOutput;

			var config = _itemConfigurator as EFMatCountermandingItemConfigurator;
			EFMatCongruency.EFMatCongruencyDatasetItem dataItem = config.Trial();

			// On the first trial only currentStim is set; on later trials the old currentStim
			// moves into previousStim first.
			if (config.trialIndex > 0)
			{
				previousStim = currentStim;
				currentStim = config.Trial().stim;
			}
			else
			{
				currentStim = config.Trial().stim;
			}

			// A timeout gives Invalid; otherwise index 0 is Left and any other index is Right.
			EFMatCongruency.EFMatCongruencyDatasetItem.Direction selectedDirection = responderOut.timedOut ? EFMatCongruency.EFMatCongruencyDatasetItem.Direction.Invalid : outp.SelectedInt == 0 ? EFMatCongruency.EFMatCongruencyDatasetItem.Direction.Left : EFMatCongruency.EFMatCongruencyDatasetItem.Direction.Right;
			
			// A timed-out trial is incorrect whatever SelectedInt holds.
			bool correct = !responderOut.timedOut && IsCorrect(dataItem.stim, outp.SelectedInt);

			// responseTime is -1 on a timeout. A trial counts as a switch only after the first
			// trial and when its stimulus differs from the previous one, for example TargetLeft
			// followed by TargetRight.
			return new EFMatCountermandingTaskTrialResult
			{
				presentationTime = EFMatNonITIPresentationTime,
				responseTime = (responderOut.timedOut ? -1.0f : responderOut.responseTime),
				isCorrect = correct,
				isSwitchTrial = (config.trialIndex == 0 || previousStim == currentStim) ? false : true,
				timedOut = responderOut.timedOut,
				response = selectedDirection
			};
		}

		/// <summary>
		/// Index 0 is correct for TargetLeft and NonTargetRight, and any other index is correct for
		/// TargetRight and NonTargetLeft; any other stimulus type is incorrect for both.
		/// </summary>
		bool IsCorrect(EFMatCongruency.EFMatCongruencyDatasetItem.Stim stimulusType, int selectedIndex)
		{
			bool left = selectedIndex == 0 ? true : false;
			bool right = !left;

			bool isCorrect = false;

			if ((stimulusType == EFMatCongruency.EFMatCongruencyDatasetItem.Stim.TargetLeft) & left)
			{
				isCorrect = true;
			}
			if ((stimulusType == EFMatCongruency.EFMatCongruencyDatasetItem.Stim.TargetRight) & right)
			{
				isCorrect = true;
			}
			if ((stimulusType == EFMatCongruency.EFMatCongruencyDatasetItem.Stim.NonTargetLeft) & right)
			{
				isCorrect = true;
			}
			if ((stimulusType == EFMatCongruency.EFMatCongruencyDatasetItem.Stim.NonTargetRight) & left)
			{
				isCorrect = true;
			}

			return isCorrect;
		}

		protected override EFMatCongruency.EFMatCongruencyStimulusViewConfig NextStimulusViewConfig()
		{
			EFMatCountermandingItemConfigurator config = _itemConfigurator as EFMatCountermandingItemConfigurator;
			return new EFMatCountermandingStimulusViewConfig
			{
				stimulusSet = _taskConfig.stimulusSet,
				stimConfig = config.StimulusConfig,
				cueTime = _taskConfig.cueTime,
			};
		}

		protected override void SetupLoggers()
		{
			(TrialLogger as EFMat.EFMatTrialLogger).startTime = RALNOFEN.Utility.Epoch.Time;
			(TrialLogger as EFMat.EFMatTrialLogger).logName = "EFMatCountermanding";

			(TaskSummaryLogger as EFMat.EFMatSummaryLogger).startTime = RALNOFEN.Utility.Epoch.Time;
			(TaskSummaryLogger as EFMat.EFMatSummaryLogger).logName = "EFMatCountermanding";

			EFMat.EFMatLoggingMeta loggingMeta = _taskConfig?.LoggingMeta;
			// Start time and log name are set on both loggers even without logging meta; stage
			// info and script context are set only when the meta exists.
			if (loggingMeta == null)
			{
				return;
			}
			(TrialLogger as EFMat.EFMatTrialLogger).serializedStageInfo = loggingMeta.serializedBatteryStageInfo;
			(TaskSummaryLogger as EFMat.EFMatSummaryLogger).serializedScriptContext = loggingMeta.serializedScriptingContext;
		}

		/// <summary>
		/// The item config is handed to the trial logger first, before the results are added.
		/// </summary>
		protected override void LogTrialOutput(ITaskTrialOutput trialOutput)
		{
			(TrialLogger as EFMatCountermandingTrialLogger).SetItemConfig(_itemConfigurator as EFMatCountermandingItemConfigurator);
			(TrialLogger as EFMat.EFMatTrialLogger).AddResults(TrialResult, trialOutput);
		}

		protected override void AddResultsToAccumulator(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
		{
			(TaskAccumulator as EFMatCountermandingAccumulator).SetTrialData(_itemConfigurator.Trial());
			(TaskAccumulator as EFMat.EFMatAccumulator).AddResults(taskTrialResult, trialOutput);
		}

		/// <summary>
		/// The summary is finalized with the accumulator's output after the trial logger has ended.
		/// </summary>
		protected override void FinalizeLoggers()
		{
			(TrialLogger as EFMat.EFMatTrialLogger).EndTrialLogger();
			(TaskSummaryLogger as EFMat.EFMatSummaryLogger).Finalize((TaskAccumulator as EFMat.EFMatAccumulator).Output());
		}
	}
}
