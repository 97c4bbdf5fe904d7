/*
 * EFMat summary and trial loggers that carry serialized stage and scripting context, a log name
 * and a start time. They override the general loggers' result hooks without adding behavior in the
 * shown code.
 */
using LightJson;
using TaskPattern;
using UnityEngine;

namespace EFMat {
	public class EFMatSummaryLogger : GeneralTaskSummaryLogger {
		public JsonObject serializedStageInfo;
		public JsonObject serializedScriptContext;
		public string logName;
		public double startTime;

		public override void Finalize(ITaskAccumulatorOutput accumulatorOutput) {
		}
	}

	public class EFMatTrialLogger : GeneralTaskTrialLogger {
		public JsonObject serializedStageInfo;
		public JsonObject serializedScriptContext;
		public string logName;
		public double startTime;

		public virtual void BeginTrialLogger() {

		}

		public override void AddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput) {
		}

		public virtual void EndTrialLogger() {

		}
	}

	//Fields necessary to construct battery state log
	public class EFMatLoggingMeta {
		/// <summary>
		/// Stage info and scripting context kept as JSON objects.
		/// </summary>
		public JsonObject serializedBatteryStageInfo;
		public JsonObject serializedScriptingContext;
	}
}
