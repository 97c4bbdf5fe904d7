/*
 * Logs each flanker trial as a JSON event in a general log named "EFMatFlanker", bracketed by
 * Start and End events. Trial number, type and target come from the item configurator set through
 * SetItemConfig, so it must still point at the trial the result belongs to.
 */
using UnityEngine;
using RALNOFEN.Scripts;
using LightJson;
using RALNOFEN.Utility;
using TaskPattern;

namespace EFMatFlanker
{
	public class EFMatFlankerTrialLogger : EFMat.EFMatTrialLogger
	{
		GeneralPartLog TrialLog;
		EFMatFlankerItemConfigurator itemConfigurator;

		public override void BeginTrialLogger()
		{
			var logName = "EFMatFlanker";
			TrialLog = LogManager.CreateGeneralLog(logName, serializedStageInfo, serializedScriptContext);

			TrialLog.LogJsonObject(new LightJson.JsonObject() {
				{"Event", "Start"},
				{"Time", Epoch.Time}
			});
		}

		public override void AddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
		{
			EFMatFlankerTaskTrialResult logObj = taskTrialResult as EFMatFlankerTaskTrialResult;
			double responseTime = logObj.responseTime;
			// A result that arrives before BeginTrialLogger opens the log first, so the Start
			// event still comes before the first trial.
			if (TrialLog == null)
			{
				BeginTrialLogger();
			}
			// ReactionTime is -1 for a timeout, else response minus presentation time, for example
			// 10.75 - 10.20 = 0.55.
			TrialLog.LogJsonObject(new LightJson.JsonObject() {
				{"Event", "Trial"},
				{"TrialNumber", itemConfigurator.trialIndex},
				{"ProblemType", itemConfigurator.Trial().trialType.ToString()},
				{"Target", itemConfigurator.Trial().direction.ToString()},
				{"Response", logObj.response.ToString()},
				{"IsCorrect", logObj.isCorrect},
				{"IsSwitchTrial", logObj.isSwitchTrial},
				{"PresentationTime", logObj.presentationTime},
				{"ResponseTime", responseTime},
				{"ReactionTime", logObj.timedOut == true ? -1 : responseTime - logObj.presentationTime},
				{"IsNoResponse", logObj.timedOut}
			});
		}

		public override void EndTrialLogger()
		{
			// Expects TrialLog to have been created by BeginTrialLogger or AddResults.
			TrialLog.LogJsonObject(new LightJson.JsonObject() {
				{"Event", "End"},
				{"Time", Epoch.Time}
			});
		}

		public void SetItemConfig(EFMatFlankerItemConfigurator itemConfig)
		{
			itemConfigurator = itemConfig;
		}
	}
}
