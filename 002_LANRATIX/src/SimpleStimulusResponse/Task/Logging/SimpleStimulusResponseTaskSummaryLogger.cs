/*
 * Writes one summary record to the battery log when the task finishes. The record combines the
 * accumulator's counts with the stored scripting context, the start time and the current epoch
 * time as the end time.
 */
using LightJson;
using RALNOFEN.Utility;
using TaskPattern;
using UnityEngine;

namespace SimpleStimulusResponse.Task.Logging
{
    public class SimpleStimulusResponseTaskSummaryLogger : GeneralTaskSummaryLogger
    {
        public string logName;
        public double startTime;
        private JsonObject serializedScriptContext;

        public override void Finalize(ITaskAccumulatorOutput accumulatorOutput)
        {
            // The four counts are copied directly from the accumulator output's fields.
            var output = accumulatorOutput as SimpleStimulusResponseTaskAccumulatorOutput;
            var log = LogManager.GetBatteryLog();
            var logObject = new JsonObject
            {
                {"Parameters", serializedScriptContext},
                {"TotalTrials", output.totalTrials},
                {"NumCorrect", output.totalCorrect},
                {"NumIncorrect", output.totalIncorrect},
                {"NoResponse", output.totalNoResponse},
                {"StartTime", startTime},
                {"EndTime", Epoch.Time}
            };
            // The record is filed under logName with startTime as its timestamp, and both are
            // public fields read here, so they need to be assigned before Finalize runs.
            log.LogJsonObject(logName, startTime, logObject);
        }

        public void SetSerializedScriptContext(JsonObject context) {
            this.serializedScriptContext = context;
        }
    }
}
