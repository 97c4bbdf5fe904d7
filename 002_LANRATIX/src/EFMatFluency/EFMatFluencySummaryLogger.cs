/*
 * Writes the end-of-task fluency summary as one JSON object in the battery log. Counts come from
 * the accumulator output, with totalCorrect logged as TotalHits and totalIncorrect as TotalMisses.
 * EndTime is the epoch time when Finalize runs.
 */
using RALNOFEN.Utility;
using EFMat;
using LightJson;
using TaskPattern;
using UnityEngine;

namespace EFMatFluency
{
    public class EFMatFluencySummaryLogger : EFMatSummaryLogger
    {
        public override void Finalize(ITaskAccumulatorOutput accumulatorOutput)
        {
            // The accumulator output must be the fluency type, as its fields are read directly.
            EFMatFluencyAccumulatorOutput output = accumulatorOutput as EFMatFluencyAccumulatorOutput;
            var log = LogManager.GetBatteryLog();
            log.LogJsonObject(logName, startTime, new JsonObject
            {
                {"Parameters", serializedScriptContext},
                {"FrontEndName", "Math Fluency"},
                {"CueType", "Single"},
                {"ResponseType", "MultipleChoice"},
                {"TotalTrials", output.totalTrials},
                {"TotalHits", output.totalCorrect},
                {"TotalMisses", output.totalIncorrect},
                {"TotalNoResponse", output.totalNoResponse},
                {"MedianCorrectReactionTime", output.medianCorrectReactionTime},
                {"EndTime", Epoch.Time}
            });
        }
    }
}
