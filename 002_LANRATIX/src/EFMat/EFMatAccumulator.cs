/*
 * Collects trial results for an EFMat task into a single output object. The object is created on
 * the first AddResults call, and Output returns it. Subclasses can replace the object and decide
 * how each trial is recorded.
 */
namespace EFMat {
	public class EFMatAccumulator : TaskPattern.GeneralTaskAccumulator {
		/// <summary>
		/// Stays null until the first AddResults call, so Output returns null for a task that
		/// recorded no trials.
		/// </summary>
		protected EFMatAccumulatorOutput AccumulatorOutput;

		public override void AddResults(TaskPattern.ITaskTrialResult taskTrialResult, TaskPattern.ITaskTrialOutput trialOutput) {
			// Lazy creation means any DoAddResults override can assume AccumulatorOutput exists.
			if (AccumulatorOutput == null) { AccumulatorOutput = CreateOutputObject(); }
			DoAddResults(taskTrialResult, trialOutput);
		}

		/// <summary>
		/// The base version ignores trials; a subclass overrides this to fold each result into
		/// AccumulatorOutput.
		/// </summary>
		protected virtual void DoAddResults(TaskPattern.ITaskTrialResult taskTrialResult, TaskPattern.ITaskTrialOutput trialOutput) {		}

		/// <summary>
		/// Override to supply a richer output type; it is called at most once, because AddResults
		/// checks for null first.
		/// </summary>
		protected virtual EFMatAccumulatorOutput CreateOutputObject() {
			return new EFMatAccumulatorOutput();
		}

		public override TaskPattern.ITaskAccumulatorOutput Output() {
			return AccumulatorOutput;
		}
	}

	public class EFMatAccumulatorOutput : TaskPattern.ITaskAccumulatorOutput {
	}
}
