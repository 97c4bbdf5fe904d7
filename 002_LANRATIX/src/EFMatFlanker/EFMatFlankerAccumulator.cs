/*
 * Tallies flanker trial results into an EFMatFlankerAccumulatorOutput and turns the tallies into
 * accuracy and mean reaction time figures. Each result goes through AddResults, which creates the
 * output object on first use and then sorts the trial into overall, congruency and switch buckets
 * as a hit, a miss or a no-response. The congruency bucket comes from the dataset item passed in
 * through SetTrialData. The switch bucket comes from the result itself. SetTrialData therefore has
 * to be called with the matching item before each result is added. Output then derives the ratios
 * from whatever has been counted so far.
 */
using UnityEngine;
using TaskPattern;

namespace EFMatFlanker
{
	public class EFMatFlankerAccumulator : EFMat.EFMatAccumulator
	{
		/// <summary>
		/// Dataset item for the trial being scored; only its trialType is read, to pick the
		/// congruent or incongruent bucket, and it stays until SetTrialData replaces it.
		/// </summary>
		EFMatCongruency.EFMatCongruencyDatasetItem _trialData;
		/// <summary>
		/// Running sums of reaction time (responseTime minus presentationTime) for correct,
		/// non-timed-out trials only; they live here rather than in the output and are turned into
		/// averages by Output.
		/// </summary>
		private double _totalHitReactionTime;
		private double _congruentHitTotalReactionTime;
		private double _incongruentHitTotalReactionTime;
		private double _switchHitTotalReactionTime;
		private double _nonSwitchHitTotalReactionTime;

		/// <summary>
		/// Typed view of the base AccumulatorOutput: null until AddResults has created the object,
		/// and null if the base holds some other type.
		/// </summary>
		private EFMatFlankerAccumulatorOutput _output { get { return AccumulatorOutput as EFMatFlankerAccumulatorOutput; } }

		public override void AddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
		{
			// Lazy creation means the first added result allocates the output, and later calls
			// keep adding to the same totals.
			if (AccumulatorOutput == null)
				AccumulatorOutput = CreateOutputObject();
			DoAddResults(taskTrialResult, trialOutput);
		}

		protected override void DoAddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
		{
			// The cast yields null for any other result type, and the field reads below would then
			// throw.
			EFMatFlankerTaskTrialResult trialResult = taskTrialResult as EFMatFlankerTaskTrialResult;
			_output.totalTrials += 1;
			// A timed-out trial counts only as a no-response, whatever isCorrect holds; otherwise
			// isCorrect decides between hit and miss.
			_output.totalCorrect = (trialResult.timedOut == true) ? _output.totalCorrect : (trialResult.isCorrect == true) ? _output.totalCorrect + 1 : _output.totalCorrect;
			_output.totalIncorrect = (trialResult.timedOut == true) ? _output.totalIncorrect : (trialResult.isCorrect == false) ? _output.totalIncorrect + 1 : _output.totalIncorrect;
			// Example: presented at 12.40 and answered correctly at 12.95 adds 0.55; a miss or a
			// timeout adds 0.
			_totalHitReactionTime += (trialResult.timedOut == true || trialResult.isCorrect == false) ? 0 : (trialResult.responseTime - trialResult.presentationTime);
			_output.totalNoResponse = (trialResult.timedOut == true) ? _output.totalNoResponse + 1 : _output.totalNoResponse;

			// Same hit/miss/no-response split, applied only when the current item is Congruent;
			// for any other type each assignment writes back the unchanged value.
			_output.totalCongruentHits = (_trialData.trialType == EFMatCongruency.EFMatCongruencyDatasetItem.TrialType.Congruent) ?
								(trialResult.timedOut == true) ? _output.totalCongruentHits : (trialResult.isCorrect == true) ? _output.totalCongruentHits + 1 : _output.totalCongruentHits : _output.totalCongruentHits;
			_output.totalCongruentMisses = (_trialData.trialType == EFMatCongruency.EFMatCongruencyDatasetItem.TrialType.Congruent) ?
								(trialResult.timedOut == true) ? _output.totalCongruentMisses : (trialResult.isCorrect == false) ? _output.totalCongruentMisses + 1 : _output.totalCongruentMisses : _output.totalCongruentMisses;
			_output.totalCongruentNoResponses = (_trialData.trialType == EFMatCongruency.EFMatCongruencyDatasetItem.TrialType.Congruent) ?
								(trialResult.timedOut == true) ? _output.totalCongruentNoResponses + 1 : _output.totalCongruentNoResponses : _output.totalCongruentNoResponses;
			_congruentHitTotalReactionTime = (_trialData.trialType == EFMatCongruency.EFMatCongruencyDatasetItem.TrialType.Congruent) ?
								(trialResult.timedOut == true || trialResult.isCorrect == false) ? _congruentHitTotalReactionTime + 0 : _congruentHitTotalReactionTime + (trialResult.responseTime - trialResult.presentationTime) : _congruentHitTotalReactionTime + 0;

			// Mirror of the congruent block for Incongruent items; an item of neither type would
			// leave both blocks untouched.
			_output.totalIncongruentHits = (_trialData.trialType == EFMatCongruency.EFMatCongruencyDatasetItem.TrialType.Incongruent) ?
								(trialResult.timedOut == true) ? _output.totalIncongruentHits : (trialResult.isCorrect == true) ? _output.totalIncongruentHits + 1 : _output.totalIncongruentHits : _output.totalIncongruentHits;
			_output.totalIncongruentMisses = (_trialData.trialType == EFMatCongruency.EFMatCongruencyDatasetItem.TrialType.Incongruent) ?
								(trialResult.timedOut == true) ? _output.totalIncongruentMisses : (trialResult.isCorrect == false) ? _output.totalIncongruentMisses + 1 : _output.totalIncongruentMisses : _output.totalIncongruentMisses;
			_output.totalIncongruentNoResponses = (_trialData.trialType == EFMatCongruency.EFMatCongruencyDatasetItem.TrialType.Incongruent) ?
								(trialResult.timedOut == true) ? _output.totalIncongruentNoResponses + 1 : _output.totalIncongruentNoResponses : _output.totalIncongruentNoResponses;
			_incongruentHitTotalReactionTime = (_trialData.trialType == EFMatCongruency.EFMatCongruencyDatasetItem.TrialType.Incongruent) ?
								(trialResult.timedOut == true || trialResult.isCorrect == false) ? _incongruentHitTotalReactionTime + 0 : _incongruentHitTotalReactionTime + (trialResult.responseTime - trialResult.presentationTime) : _incongruentHitTotalReactionTime + 0;

			// Switch classification reads isSwitchTrial from the result, not _trialData, so each
			// trial is scored in both the congruency split and the switch split.
			_output.totalSwitchHits = (trialResult.isSwitchTrial == true) ?
								(trialResult.timedOut == true) ? _output.totalSwitchHits : (trialResult.isCorrect == true) ? _output.totalSwitchHits + 1 : _output.totalSwitchHits : _output.totalSwitchHits;
			_output.totalSwitchMisses = (trialResult.isSwitchTrial == true) ?
								(trialResult.timedOut == true) ? _output.totalSwitchMisses : (trialResult.isCorrect == false) ? _output.totalSwitchMisses + 1 : _output.totalSwitchMisses : _output.totalSwitchMisses;
			_output.totalSwitchNoResponses = (trialResult.isSwitchTrial == true) ?
								(trialResult.timedOut == true) ? _output.totalSwitchNoResponses + 1 : _output.totalSwitchNoResponses : _output.totalSwitchNoResponses;
			_switchHitTotalReactionTime = (trialResult.isSwitchTrial == true) ?
								(trialResult.timedOut == true || trialResult.isCorrect == false) ? _switchHitTotalReactionTime + 0 : _switchHitTotalReactionTime + (trialResult.responseTime - trialResult.presentationTime) : _switchHitTotalReactionTime + 0;

			_output.totalNonSwitchHits = (trialResult.isSwitchTrial == false) ?
								(trialResult.timedOut == true) ? _output.totalNonSwitchHits : (trialResult.isCorrect == true) ? _output.totalNonSwitchHits + 1 : _output.totalNonSwitchHits : _output.totalNonSwitchHits;
			_output.totalNonSwitchMisses = (trialResult.isSwitchTrial == false) ?
								(trialResult.timedOut == true) ? _output.totalNonSwitchMisses : (trialResult.isCorrect == false) ? _output.totalNonSwitchMisses + 1 : _output.totalNonSwitchMisses : _output.totalNonSwitchMisses;
			_output.totalNonSwitchNoResponses = (trialResult.isSwitchTrial == false) ?
								(trialResult.timedOut == true) ? _output.totalNonSwitchNoResponses + 1 : _output.totalNonSwitchNoResponses : _output.totalNonSwitchNoResponses;
			_nonSwitchHitTotalReactionTime = (trialResult.isSwitchTrial == false) ?
								(trialResult.timedOut == true || trialResult.isCorrect == false) ? _nonSwitchHitTotalReactionTime + 0 : _nonSwitchHitTotalReactionTime + (trialResult.responseTime - trialResult.presentationTime) : _nonSwitchHitTotalReactionTime + 0;
		}

		/// <summary>
		/// Factory used by AddResults when no output exists yet; overriding it changes the output
		/// type the accumulator fills.
		/// </summary>
		protected override EFMat.EFMatAccumulatorOutput CreateOutputObject()
		{
			return new EFMatFlankerAccumulatorOutput();
		}

		/// <summary>
		/// Accuracy is hits over all trials of that kind, and mean reaction time is summed hit time
		/// over hit count. Example: 3 congruent hits, 1 miss and 1 no-response give 3 / 5 = 0.6,
		/// and hit times summing to 1.5 give 1.5 / 3 = 0.5. Zero hits or a zero time sum yields 0
		/// instead of dividing. It recomputes from the current tallies on each call, but needs
		/// AddResults to have run once so that _output exists.
		/// </summary>
		public override ITaskAccumulatorOutput Output()
		{
			// The float cast keeps the ratio fractional; integer division would truncate 3 / 5 to
			// 0.
			_output.totalCongruentHitAccuracy = (_output.totalCongruentHits == 0) ? 0 :
				(float)_output.totalCongruentHits / (_output.totalCongruentHits + _output.totalCongruentMisses + _output.totalCongruentNoResponses);
			_output.totalCongruentHitAverageReactionTime = (_congruentHitTotalReactionTime == 0) ? 0 : (_congruentHitTotalReactionTime / (_output.totalCongruentHits));
			_output.totalIncongruentHitAccuracy = (_output.totalIncongruentHits == 0) ? 0 :
				(float)_output.totalIncongruentHits / (_output.totalIncongruentHits + _output.totalIncongruentMisses + _output.totalIncongruentNoResponses);
			_output.totalIncongruentHitAverageReactionTime = (_incongruentHitTotalReactionTime == 0) ? 0 : (_incongruentHitTotalReactionTime / (_output.totalIncongruentHits));

			_output.totalSwitchHitAccuracy = (_output.totalSwitchHits == 0) ? 0 :
				(float)_output.totalSwitchHits / (_output.totalSwitchHits + _output.totalSwitchMisses + _output.totalSwitchNoResponses);
			_output.totalSwitchHitAverageReactionTime = (_switchHitTotalReactionTime == 0) ? 0 : (_switchHitTotalReactionTime / (_output.totalSwitchHits));

			_output.totalNonSwitchHitAccuracy = (_output.totalNonSwitchHits == 0) ? 0 :
				(float)_output.totalNonSwitchHits / (_output.totalNonSwitchHits + _output.totalNonSwitchMisses + _output.totalNonSwitchNoResponses);
			_output.totalNonSwitchHitAverageReactionTime = (_nonSwitchHitTotalReactionTime == 0) ? 0 : (_nonSwitchHitTotalReactionTime / (_output.totalNonSwitchHits));

			_output.totalHitAccuracy = (_output.totalCorrect == 0) ? 0 :
				(float)_output.totalCorrect / (_output.totalCorrect + _output.totalIncorrect + _output.totalNoResponse);
			// The overall figures use totalCorrect as the hit count, with the same kind of
			// denominator as the per-bucket figures.
			_output.totalHitAverageReactionTime = (_totalHitReactionTime == 0) ? 0 : (_totalHitReactionTime / (_output.totalCorrect));
			return _output;
		}

		/// <summary>
		/// Call this with the item for the trial about to be added, since DoAddResults reads it
		/// without checking.
		/// </summary>
		public void SetTrialData(EFMatCongruency.EFMatCongruencyDatasetItem trialData)
		{
			_trialData = trialData;
		}
	}

	/// <summary>
	/// Data holder filled by the accumulator and read by EFMatFlankerSummaryLogger. The int fields
	/// are counts updated per trial. The float and double fields are written only by Output.
	/// </summary>
	public class EFMatFlankerAccumulatorOutput : EFMat.EFMatAccumulatorOutput
	{
		public int totalTrials;
		public int totalCorrect;
		public int totalIncorrect;
		public int totalNoResponse;
		/// <summary>
		/// Ratio between 0 and 1.
		/// </summary>
		public float totalHitAccuracy;
		/// <summary>
		/// In the same units as the results' responseTime and presentationTime.
		/// </summary>
		public double totalHitAverageReactionTime;

		public int totalCongruentHits;
		public int totalCongruentMisses;
		public int totalCongruentNoResponses;
		public float totalCongruentHitAccuracy;
		public double totalCongruentHitAverageReactionTime;

		public int totalIncongruentHits;
		public int totalIncongruentMisses;
		public int totalIncongruentNoResponses;
		public float totalIncongruentHitAccuracy;
		public double totalIncongruentHitAverageReactionTime;

		public int totalSwitchHits;
		public int totalSwitchMisses;
		public int totalSwitchNoResponses;
		public float totalSwitchHitAccuracy;
		public double totalSwitchHitAverageReactionTime;

		public int totalNonSwitchHits;
		public int totalNonSwitchMisses;
		public int totalNonSwitchNoResponses;
		public float totalNonSwitchHitAccuracy;
		public double totalNonSwitchHitAverageReactionTime;
	}
}
