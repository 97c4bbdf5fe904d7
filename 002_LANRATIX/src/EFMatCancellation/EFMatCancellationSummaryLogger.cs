/*
 * Writes one summary record for a finished task run. Finalize casts the accumulator output and
 * builds a JSON object of session timing, the stimulus-set type, every counter and the derived
 * scores. It then logs that object to the battery log under logName and startTime. SetStimSetType
 * must be called before Finalize, or the record carries the enum's default value.
 */
using RALNOFEN.Data.Converters;
using RALNOFEN.DataManagement;
using RALNOFEN.Monitoring;
using RALNOFEN.Utility;
using LightJson;
using TaskPattern;
using EFMat;

namespace EFMatCancellation
{
    public class EFMatCancellationSummaryLogger : EFMatSummaryLogger
    {
        EFMatCancellationTaskConfig.StimSetType _stimSetType;

        public override void Finalize(ITaskAccumulatorOutput accumulatorOutput)
        {
            // Any other output type leaves this null, and the first counter read below throws.
            var output = accumulatorOutput as EFMatCancellationAccumulatorOutput;

            BatteryLog log = LogManager.GetBatteryLog();

            JsonObject jsonObject = new JsonObject();
            jsonObject.Add("Parameters", serializedScriptContext);
            jsonObject.Add("StartTime", startTime);
            jsonObject.Add("EndTime", Epoch.Time);
            jsonObject.Add("Duration", Epoch.Time - startTime);

            jsonObject.Add("TotalTrials", output.totalTrials);
            jsonObject.Add("StimSet", _stimSetType.ToString());
            jsonObject.Add("Hits", output.totalHits);
            jsonObject.Add("Misses", output.totalMisses);
            jsonObject.Add("FalseAlarms", output.totalFalseAlarms);
            jsonObject.Add("CorrectRejections", output.totalCorrectRejections);
            jsonObject.Add("TotalItemsProcessed", output.totalItemsProcessed);
            jsonObject.Add("TotalPerfectRows", output.totalPerfectRows);
            jsonObject.Add("TotalRowsProcessed", output.totalRowsProcessed);
            // These three are computed from the totals at this moment through the output's
            // getters.
            jsonObject.Add("TotalHitAccuracy", output.totalHitAccuracy);
            jsonObject.Add("ConcentrationPerformance", output.concentrationPerformance);
            jsonObject.Add("TotalPerformance", output.totalPerformance);

            log.LogJsonObject(logName, startTime, jsonObject);
        }

        public void SetStimSetType(EFMatCancellationTaskConfig.StimSetType stimSetType)
        {
            _stimSetType = stimSetType;
        }


    }

    public class EFMatCancellationSummaryLoggerRecord { }
}
