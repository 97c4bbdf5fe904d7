/*
 * Writes the end-of-task summary for the Stroop task as one JSON object in the battery log, under
 * logName and stamped with startTime. Every count, accuracy and average comes from the accumulator
 * output. The accumulator's Output must therefore run first, or the accuracy and average fields
 * hold defaults instead of computed values.
 */
using TaskPattern;
using RALNOFEN.Utility;
using RALNOFEN.Audio;
using RALNOFEN.Localization;
using RALNOFEN.IO;
using RALNOFEN.MultiLang;
using RALNOFEN.Study;
using LanguageFeedback;
using LightJson;
using EFMat;

namespace EFMatStroop
{
    public class EFMatStroopSummaryLogger : EFMatSummaryLogger
    {
        public override void Finalize(ITaskAccumulatorOutput accumulatorOutput)
        {
            // The argument must be an EFMatStroopAccumulatorOutput; any other type casts to null.
            EFMatStroopAccumulatorOutput output = accumulatorOutput as EFMatStroopAccumulatorOutput;

            BatteryLog batteryLog = LogManager.GetBatteryLog();
            // Overall keys map TotalHits to totalCorrect, TotalMisses to totalIncorrect and
            // TotalNoResponse to totalNoResponse. Parameters carries the serialized script
            // context, and EndTime is read from Epoch.Time when this call runs. Accuracy values
            // are fractions from 0 to 1, and averages are 0 when a group had no hits.
            batteryLog.LogJsonObject(logName, startTime, new JsonObject()
            {
                { "Parameters", serializedScriptContext }, 
                { "TotalTrials", output.totalTrials },
                { "CongruentHits", output.totalCongruentHits },
                { "CongruentMisses", output.totalCongruentMisses }, 
                { "CongruentNoResponse", output.totalCongruentNoResponses },
                { "CongruentHitAccuracy", output.totalCongruentHitAccuracy },
                { "CongruentHitAverageReactionTime", output.totalCongruentHitAverageReactionTime },
                { "IncongruentHits", output.totalIncongruentHits },
                { "IncongruentMisses", output.totalIncongruentMisses }, 
                { "IncongruentNoResponse", output.totalIncongruentNoResponses },
                { "IncongruentHitAccuracy", output.totalIncongruentHitAccuracy },
                { "IncongruentHitAverageReactionTime", output.totalIncongruentHitAverageReactionTime },
                { "NeutralHits", output.totalNeutralHits },
                { "NeutralMisses", output.totalNeutralMisses }, 
                { "NeutralNoResponse", output.totalNeutralNoResponses },
                { "NeutralHitAccuracy", output.totalNeutralHitAccuracy },
                { "NeutralHitAverageReactionTime", output.totalNeutralHitAverageReactionTime },
                { "SwitchHits", output.totalSwitchHits },
                { "SwitchMisses", output.totalSwitchMisses }, 
                { "SwitchNoResponse", output.totalSwitchNoResponses },
                { "SwitchHitAccuracy", output.totalSwitchHitAccuracy },
                { "SwitchHitAverageReactionTime", output.totalSwitchHitAverageReactionTime },
                { "NonSwitchHits", output.totalNonSwitchHits },
                { "NonSwitchMisses", output.totalNonSwitchMisses }, 
                { "NonSwitchNoResponse", output.totalNonSwitchNoResponses },
                { "NonSwitchHitAccuracy", output.totalNonSwitchHitAccuracy },
                { "NonSwitchHitAverageReactionTime", output.totalNonSwitchHitAverageReactionTime },
                { "TotalHits", output.totalCorrect },
                { "TotalMisses", output.totalIncorrect }, 
                { "TotalNoResponse", output.totalNoResponse },
                { "TotalHitAccuracy", output.totalHitAccuracy },
                { "TotalHitAverageReactionTime", output.totalHitAverageReactionTime },
                { "StartTime", startTime },
                { "EndTime", Epoch.Time }
            });
        }
    }
}
