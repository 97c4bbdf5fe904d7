/*
 * Writes one summary record to the battery log when the task's accumulator finalizes. It takes
 * counts, accuracies and average reaction times for congruent, incongruent, switch and non-switch
 * trials, plus overall totals. These are stored with the serialized parameters, the start time and
 * the current epoch time as the end time.
 */
using RALNOFEN.Utility;
using LightJson;
using TaskPattern;

namespace EFMatCountermanding
{
    public class EFMatCountermandingSummaryLogger : EFMat.EFMatSummaryLogger
    {
        public override void Finalize(ITaskAccumulatorOutput accumulatorOutput)
        {
            // The accumulator output must be EFMatCountermandingAccumulatorOutput; any other type
            // yields null, and the first field read throws.
            var acc = accumulatorOutput as EFMatCountermandingAccumulatorOutput;

            var batteryLog = LogManager.GetBatteryLog();
            // Counts and accuracies are cast to double for the JSON values, while the
            // reaction-time averages are added as they are. EndTime is read when Finalize runs, so
            // it marks the moment of logging.
            batteryLog.LogJsonObject(logName, startTime,
                new JsonObject
                {
                    {"Parameters", serializedScriptContext},
                    {"TotalTrials", (double)acc.totalTrials},
                    {"CongruentHits", (double)acc.totalCongruentHits},
                    {"CongruentMisses", (double)acc.totalCongruentMisses},
                    {"CongruentNoResponse", (double)acc.totalCongruentNoResponses},
                    {"CongruentHitAccuracy", (double)acc.totalCongruentHitAccuracy},
                    {"CongruentHitAverageReactionTime", acc.totalCongruentHitAverageReactionTime},
                    {"IncongruentHits", (double)acc.totalIncongruentHits},
                    {"IncongruentMisses", (double)acc.totalIncongruentMisses},
                    {"IncongruentNoResponse", (double)acc.totalIncongruentNoResponses},
                    {"IncongruentHitAccuracy", (double)acc.totalIncongruentHitAccuracy},
                    {"IncongruentHitAverageReactionTime", acc.totalIncongruentHitAverageReactionTime},
                    {"SwitchHits", (double)acc.totalSwitchHits},
                    {"SwitchMisses", (double)acc.totalSwitchMisses},
                    {"SwitchNoResponse", (double)acc.totalSwitchNoResponses},
                    {"SwitchHitAccuracy", (double)acc.totalSwitchHitAccuracy},
                    {"SwitchHitAverageReactionTime", acc.totalSwitchHitAverageReactionTime},
                    {"NonSwitchHits", (double)acc.totalNonSwitchHits},
                    {"NonSwitchMisses", (double)acc.totalNonSwitchMisses},
                    {"NonSwitchNoResponse", (double)acc.totalNonSwitchNoResponses},
                    {"NonSwitchHitAccuracy", (double)acc.totalNonSwitchHitAccuracy},
                    {"NonSwitchHitAverageReactionTime", acc.totalNonSwitchHitAverageReactionTime},
                    {"TotalHits", (double)acc.totalCorrect},
                    {"TotalMisses", (double)acc.totalIncorrect},
                    {"TotalNoResponse", (double)acc.totalNoResponse},
                    {"TotalHitAccuracy", (double)acc.totalHitAccuracy},
                    {"TotalHitAverageReactionTime", acc.totalHitAverageReactionTime},

                    {"StartTime", startTime},
                    {"EndTime", Epoch.Time},
                });
        }
    }
}
