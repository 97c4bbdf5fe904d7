/*
 * Writes a per-trial JSON event log for the magnitude task: a Start event, then one Trial event
 * per result with the shown values, timing and outcome, then an End event. The stimulus values
 * come from the item configurator given to SetItemConfig. That configurator must be set and still
 * point at the logged trial when AddResults runs. AddResults opens the log itself if
 * BeginTrialLogger has not run.
 */
using UnityEngine;
using TaskPattern;
using ZENTANOR;
using System;
using RALNOFEN;
using RALNOFEN.Utility;
using LightJson;
using EFMat;

namespace EFMatMagnitude {
	public class EFMatMagnitudeTrialLogger : EFMatTrialLogger {

		GeneralPartLog TrialLog;

		EFMatMagnitudeItemConfigurator itemConfigurator;

		public override void BeginTrialLogger() {
			
			var partName = "EFMatMagnitude";
			
			TrialLog = LogManager.CreateGeneralLog(partName, serializedStageInfo, serializedScriptContext);

			TrialLog.LogJsonObject(new JsonObject() {
				{"Event", "Start"},
				{"Time", Epoch.Time}
			});

		}	

		public override void AddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput) {

			// Taken on entry and logged as the response time; reaction time is this minus the
			// presentation time, or -1 for a timed-out trial.
			double time = Epoch.Time;

			var result = taskTrialResult as EFMatMagnitudeTaskTrialResult;

			if(TrialLog == null){
				BeginTrialLogger();
			}

			float stimulusAValue = itemConfigurator.Trial().numberPair.Number1Value;
			string stimulusAString = itemConfigurator.Trial().numberPair.Number1;
			float stimulusBValue = itemConfigurator.Trial().numberPair.Number2Value;
			string StimulusBString = itemConfigurator.Trial().numberPair.Number2;

			TrialLog.LogJsonObject(new JsonObject() {
				{"Event", "Trial"},
				{"TrialNumber", itemConfigurator.trialIndex},
				{"LeftValue", stimulusAValue},
				{"LeftString", stimulusAString},
				{"RightValue", stimulusBValue},
				{"RightString", StimulusBString},
				{"Ratio", stimulusAValue/stimulusBValue},
				{"AbsoluteDifference", Math.Abs(stimulusAValue - stimulusBValue)},
				{"PresentationTime", result.presentationTime},
				{"ResponseTime", time},
				{"ReactionTime", result.timedOut? -1 : time - result.presentationTime},
				{"AnsweredCorrectly", result.isCorrect},
				{"IsSwitch", result.isSwitchTrial},
				{"IsNoResponse", result.timedOut}
			});
		}

		/// <summary>
		/// Expects the log to have been opened by BeginTrialLogger or an earlier AddResults.
		/// </summary>
		public override void EndTrialLogger() {
			TrialLog.LogJsonObject(new JsonObject() {
				{"Event", "End"},
				{"Time", Epoch.Time}
			});
		}

        public void SetItemConfig(EFMatMagnitudeItemConfigurator itemConfig) {
			itemConfigurator = itemConfig;
		}
    }
}
