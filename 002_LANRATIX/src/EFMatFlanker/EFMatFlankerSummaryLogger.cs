/*
 * Writes one summary record for a whole flanker run to the battery log. Finalize reads an
 * EFMatFlankerAccumulatorOutput and stores its counts, accuracies and mean reaction times together
 * with the run parameters, the start time and the current time as end time. The accuracy and
 * average fields are filled only by the accumulator's Output, so the object passed here should
 * come from that call.
 */
using UnityEngine;
using TaskPattern;
using RALNOFEN.Scripts;
using LightJson;
using RALNOFEN.Utility;

namespace EFMatFlanker
{
	public class EFMatFlankerSummaryLogger : EFMat.EFMatSummaryLogger
	{
		public override void Finalize(ITaskAccumulatorOutput accumulatorOutput)
		{
			// Any other output type casts to null, and the first field read would then throw.
			EFMatFlankerAccumulatorOutput logObj = accumulatorOutput as EFMatFlankerAccumulatorOutput;
			BatteryLog batteryLog = LogManager.GetBatteryLog();
			// Names differ from the output fields in places: totalCorrect is logged as TotalHits
			// and totalIncorrect as TotalMisses.
			batteryLog.LogJsonObject(logName, startTime, new LightJson.JsonObject() {
			   {"Parameters", serializedScriptContext},
				{"TotalTrials", logObj.totalTrials},
				{"CongruentHits", logObj.totalCongruentHits},
				{"CongruentMisses", logObj.totalCongruentMisses},
				{"CongruentNoResponse", logObj.totalCongruentNoResponses},
				{"CongruentHitAccuracy", logObj.totalCongruentHitAccuracy},
				{"CongruentHitAverageReactionTime", logObj.totalCongruentHitAverageReactionTime},
				{"IncongruentHits", logObj.totalIncongruentHits},
				{"IncongruentMisses", logObj.totalIncongruentMisses},
				{"IncongruentNoResponse", logObj.totalIncongruentNoResponses},
				{"IncongruentHitAccuracy", logObj.totalIncongruentHitAccuracy},
				{"IncongruentHitAverageReactionTime", logObj.totalIncongruentHitAverageReactionTime},
				{"SwitchHits", logObj.totalSwitchHits},
				{"SwitchMisses", logObj.totalSwitchMisses},
				{"SwitchNoResponse", logObj.totalSwitchNoResponses},
				{"SwitchHitAccuracy", logObj.totalSwitchHitAccuracy},
				{"SwitchHitAverageReactionTime", logObj.totalSwitchHitAverageReactionTime},
				{"NonSwitchHits", logObj.totalNonSwitchHits},
				{"NonSwitchMisses", logObj.totalNonSwitchMisses},
				{"NonSwitchNoResponse", logObj.totalNonSwitchNoResponses},
				{"NonSwitchHitAccuracy", logObj.totalNonSwitchHitAccuracy},
				{"NonSwitchHitAverageReactionTime", logObj.totalNonSwitchHitAverageReactionTime},
				{"TotalHits", logObj.totalCorrect},
				{"TotalMisses", logObj.totalIncorrect},
				{"TotalNoResponse", logObj.totalNoResponse},
				{"TotalHitAccuracy", logObj.totalHitAccuracy},
				{"TotalHitAverageReactionTime", logObj.totalHitAverageReactionTime},
				{"StartTime", startTime},
				{"EndTime", Epoch.Time}
			});
		}
	}
}
