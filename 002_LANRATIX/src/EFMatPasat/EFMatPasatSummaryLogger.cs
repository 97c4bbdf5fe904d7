/*
 * Writes one summary record to the battery log when the task finishes, turning the accumulator's
 * counts into hits, misses and no-response totals.
 */
using EFMat;
using TaskPattern;
using LightJson;
using RALNOFEN.IO;

namespace EFMatPasat {
    public class EFMatPasatSummaryLogger : EFMat.EFMatSummaryLogger {
        public override void Finalize(ITaskAccumulatorOutput accumulatorOutput) {
            // Another output type makes the as-cast yield null, and the reads below then throw.
            EFMatPasatAccumulatorOutput output = accumulatorOutput as EFMatPasatAccumulatorOutput;

            BatteryLog log = LogManager.GetBatteryLog();
            string targetName = logName;
            // The record is stamped with the logger's start time, while EndTime is taken at the
            // moment of writing.
            double timeStampPrecise = startTime;
            JsonObject renderedJson = new JsonObject {
                {"Parameters", serializedScriptContext},
                {"FrontEndName", "Just Keep Summing"},
                {"CueType", "Single"},
                {"ResponseType", "MultipleChoice"},
                {"TotalTrials", output.totalTrials},
                {"TotalHits", output.totalCorrect},
                {"TotalMisses", output.totalIncorrect},
                {"TotalNoResponse", output.totalNoResponse},
                {"EndTime", RALNOFEN.Utility.Epoch.Time}
            };
            log.LogJsonObject(targetName, timeStampPrecise, renderedJson);
        }
    }
}
