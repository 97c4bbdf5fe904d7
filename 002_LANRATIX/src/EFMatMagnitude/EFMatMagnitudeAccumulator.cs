/*
 * Tallies trial results for the magnitude comparison task and turns them into summary statistics.
 * AddResults creates the output object on first use and passes each result to DoAddResults.
 * DoAddResults sorts the trial into hit, miss or no response, both overall and within the switch
 * or non-switch group, and sums hit reaction times in private fields. Output then derives
 * accuracies, average reaction times and a value range from those totals. It also uses the dataset
 * item given to SetTrialData.
 */
using UnityEngine;
using TaskPattern;
using ZENTANOR;
using RALNOFEN;
using EFMat;
using EFMatComparison;

namespace EFMatMagnitude {
	public class EFMatMagnitudeAccumulator : EFMatAccumulator {

		/// <summary>
		/// Typed view of the base AccumulatorOutput; it is null until AddResults has created the
		/// output object.
		/// </summary>
		EFMatMagnitudeAccumulatorOutput _output { get {return AccumulatorOutput as EFMatMagnitudeAccumulatorOutput;}}

		/// <summary>
		/// Only its number set label is read, in Output, to choose the value range, so SetTrialData
		/// must run before Output.
		/// </summary>
		EFMatComparisonDatasetItem _trialData;

		/// <summary>
		/// Reaction time sums over hits only, kept here rather than in the output because Output
		/// divides them by hit counts to get averages.
		/// </summary>
		double _totalHitReactionTime = 0;
		double _switchHitTotalReactionTime = 0;
		double _nonSwitchHitTotalReactionTime = 0;

		public override void AddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput) {
			// Creating the output lazily ensures _output is non-null inside DoAddResults.
			if (AccumulatorOutput == null) {
				AccumulatorOutput = CreateOutputObject();
			}
			DoAddResults(taskTrialResult, trialOutput);
		}

		protected override void DoAddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput) {
			var result = taskTrialResult as EFMatMagnitudeTaskTrialResult;

			_output.totalTrials++;

			// Each trial lands in exactly one of three counts: a timed-out trial is a no response
			// whatever isCorrect says, otherwise isCorrect picks hit or miss.
			_output.totalCorrect = result.timedOut ? _output.totalCorrect : result.isCorrect ? _output.totalCorrect + 1 : _output.totalCorrect;
			_output.totalIncorrect = result.timedOut ? _output.totalIncorrect : !result.isCorrect ? _output.totalIncorrect + 1 : _output.totalIncorrect;
			_output.totalNoResponse = result.timedOut ? _output.totalNoResponse + 1 : _output.totalNoResponse;
			// Only hits add reaction time, as responseTime minus presentationTime; a hit presented
			// at 10.0 and answered at 10.8 adds 0.8.
			_totalHitReactionTime += result.timedOut || !result.isCorrect ? 0 : result.responseTime - result.presentationTime;

			// The same three-way split is repeated for switch trials; non-switch trials leave
			// these counts unchanged.
			_output.totalSwitchHits = result.isSwitchTrial ? result.timedOut ? _output.totalSwitchHits : result.isCorrect ? _output.totalSwitchHits + 1 : _output.totalSwitchHits : _output.totalSwitchHits;
			_output.totalSwitchMisses = result.isSwitchTrial ? result.timedOut ? _output.totalSwitchMisses : !result.isCorrect ? _output.totalSwitchMisses + 1 : _output.totalSwitchMisses  : _output.totalSwitchMisses;
			_output.totalSwitchNoResponses = result.isSwitchTrial ? result.timedOut ? _output.totalSwitchNoResponses + 1 : _output.totalSwitchNoResponses : _output.totalSwitchNoResponses; 
			_switchHitTotalReactionTime = result.isSwitchTrial ? result.timedOut || !result.isCorrect ? _switchHitTotalReactionTime + 0 : _switchHitTotalReactionTime + (result.responseTime - result.presentationTime): _switchHitTotalReactionTime + 0;

			// Mirror of the switch block for non-switch trials, so switch plus non-switch counts
			// equal the overall counts.
			_output.totalNonSwitchHits = !result.isSwitchTrial ? result.timedOut ? _output.totalNonSwitchHits : result.isCorrect ? _output.totalNonSwitchHits + 1 : _output.totalNonSwitchHits : _output.totalNonSwitchHits;
			_output.totalNonSwitchMisses = !result.isSwitchTrial ? result.timedOut ? _output.totalNonSwitchMisses : !result.isCorrect ? _output.totalNonSwitchMisses + 1 : _output.totalNonSwitchMisses : _output.totalNonSwitchMisses;
			_output.totalNonSwitchNoResponses = !result.isSwitchTrial ? result.timedOut ? _output.totalNonSwitchNoResponses + 1 : _output.totalNonSwitchNoResponses : _output.totalNonSwitchNoResponses;
			_nonSwitchHitTotalReactionTime = !result.isSwitchTrial ? result.timedOut || !result.isCorrect ? _nonSwitchHitTotalReactionTime + 0: _nonSwitchHitTotalReactionTime + (result.responseTime - result.presentationTime): _nonSwitchHitTotalReactionTime + 0;
		}

		protected override EFMatAccumulatorOutput CreateOutputObject() {
			return new EFMatMagnitudeAccumulatorOutput();
		}

		public override ITaskAccumulatorOutput Output() {
			// Whole numbers get a range of 0 to 1000 and every other label 0 to 1, so valueRange
			// is 1000 or 1.
			if (_trialData.numberSetLabel == EFMatComparisonDatasetItem.NumberSetLabel.WholeNumbers) {
				_output.minValueLog = 0f;
				_output.maxValueLog = 1000;
			}
			else {
				_output.minValueLog = 0;
				_output.maxValueLog = 1f;
			}
			_output.valueRange = _output.maxValueLog - _output.minValueLog;

			// Accuracy is hits over all trials in the group, counting no responses; 6 hits, 3
			// misses and 1 no response give 0.6. Zero hits short-circuit to 0, which also avoids
			// dividing by an empty group.
			_output.totalSwitchHitAccuracy = _output.totalSwitchHits == 0 ? 0 : (float) _output.totalSwitchHits / (_output.totalSwitchHits + _output.totalSwitchMisses + _output.totalSwitchNoResponses);
			// Average reaction time divides the summed hit times by the hit count; a zero sum
			// yields 0 instead of dividing by zero hits.
			_output.totalSwitchHitAverageReactionTime = _switchHitTotalReactionTime == 0 ? 0 : _switchHitTotalReactionTime / _output.totalSwitchHits;
			_output.totalNonSwitchHitAccuracy = _output.totalNonSwitchHits == 0 ? 0 : (float) _output.totalNonSwitchHits / (_output.totalNonSwitchHits + _output.totalNonSwitchMisses + _output.totalNonSwitchNoResponses);
			_output.totalNonSwitchHitAverageReactionTime = _nonSwitchHitTotalReactionTime == 0 ? 0 : _nonSwitchHitTotalReactionTime / _output.totalNonSwitchHits;
			_output.totalHitAccuracy = _output.totalCorrect == 0 ? 0 :  (float) _output.totalCorrect / (_output.totalCorrect + _output.totalIncorrect + _output.totalNoResponse);
			_output.totalHitAverageReactionTime = _totalHitReactionTime == 0 ? 0 : _totalHitReactionTime / _output.totalCorrect;

			return _output;
		}

		/// <summary>
		/// Must be called before Output, which dereferences the stored item.
		/// </summary>
		public void SetTrialData(EFMatComparisonDatasetItem trialData) {
			_trialData = trialData;
		}
	}

	/// <summary>
	/// Result record filled by the accumulator and read by the summary logger; counts change per
	/// trial, while the accuracy, average and range fields are set only when Output runs.
	/// </summary>
	public class EFMatMagnitudeAccumulatorOutput : EFMatAccumulatorOutput {

		// Output fields
		public int totalCorrect;
		public int totalIncorrect;
		public int totalNoResponse;
		public int totalTrials;
		public double minValueLog;
		public double maxValueLog;
		public double valueRange;
		public float totalHitAccuracy;
		public double totalHitAverageReactionTime;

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
