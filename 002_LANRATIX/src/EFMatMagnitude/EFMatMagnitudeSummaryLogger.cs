/*
 * Writes one summary record for the magnitude task to the battery log when the task finishes.
 * Finalize needs the accumulator output to be an EFMatMagnitudeAccumulatorOutput. It copies that
 * output's counts, accuracies, average reaction times and value range into a JSON object, together
 * with the script parameters and the start and end times. It then logs the object under the
 * logger's name and start time.
 */
using UnityEngine;
using RALNOFEN;
using RALNOFEN.Utility;
using TaskPattern;
using ZENTANOR;
using RALNOFEN.Audio;
using RALNOFEN.Scripting;
using LightJson;
using EFMat;

namespace EFMatMagnitude {
	public class EFMatMagnitudeSummaryLogger : EFMatSummaryLogger {
		public override void Finalize(ITaskAccumulatorOutput accumulatorOutput) {
            var output = accumulatorOutput as EFMatMagnitudeAccumulatorOutput;

			var log = LogManager.GetBatteryLog();
            var _logName = logName;
            var _startTime = startTime;
			
			var summary = new JsonObject();
			summary.Add("Parameters", serializedScriptContext);
			summary.Add("MinValue", output.minValueLog);
			summary.Add("MaxValue", output.maxValueLog);
			// Recomputed from the min and max, which gives the same value that Output stores in
			// valueRange.
			summary.Add("ValueRange", output.maxValueLog - output.minValueLog);
			summary.Add("TotalTrials", output.totalTrials);
			summary.Add("SwitchHits", output.totalSwitchHits);
			summary.Add("SwitchMisses", output.totalSwitchMisses);
			summary.Add("SwitchNoResponse", output.totalSwitchNoResponses);
			summary.Add("SwitchHitAccuracy", output.totalSwitchHitAccuracy);
			summary.Add("SwitchHitAverageReactionTime", output.totalSwitchHitAverageReactionTime);
			summary.Add("NonSwitchHits", output.totalNonSwitchHits);
			summary.Add("NonSwitchMisses", output.totalNonSwitchMisses);
			summary.Add("NonSwitchNoResponse", output.totalNonSwitchNoResponses);
			summary.Add("NonSwitchHitAccuracy", output.totalNonSwitchHitAccuracy);
			summary.Add("NonSwitchHitAverageReactionTime", output.totalNonSwitchHitAverageReactionTime);
			summary.Add("TotalHits", output.totalCorrect);
			summary.Add("TotalMisses", output.totalIncorrect);
			summary.Add("TotalNoResponses", output.totalNoResponse);
			summary.Add("TotalHitAccuracy", output.totalHitAccuracy);
			summary.Add("TotalHitAverageReactionTime", output.totalHitAverageReactionTime);
			summary.Add("StartTime", startTime);
			// End time is taken when Finalize runs.
			summary.Add("EndTime", Epoch.Time);
			
            log.LogJsonObject(_logName, _startTime, summary);
		}
	}
}
