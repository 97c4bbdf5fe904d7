/*
 * Turns the current trial into configs for the left and right stimuli and judges a selected value.
 * UpdateConfiguration first looks up the trial at trialIndex in the magnitude dataset. It then
 * fills StimulusLeft from the pair's first number and StimulusRight from its second, tagging both
 * with a problem type string taken from the trial's number set label. IsCorrect treats the larger
 * value of the pair as the right answer.
 */
using UnityEngine;
using TaskPattern;
using ZENTANOR;
using EFMatComparison;

namespace EFMatMagnitude {
	public class EFMatMagnitudeItemConfigurator : EFMatComparisonItemConfigurator {

		public EFMatComparisonItemConfig StimulusLeft {get; protected set;}
		public EFMatComparisonItemConfig StimulusRight {get; protected set;}

		protected override void CreateConfigs() {
			// Existing configs are kept, so anyone holding a reference to them sees later updates.
			if (StimulusLeft == null) StimulusLeft = new EFMatComparisonItemConfig();
			if (StimulusRight == null) StimulusRight = new EFMatComparisonItemConfig();
		}

		public override void UpdateConfiguration() {
			// Order matters: SetStims reads _trial, which SetTrial must set first.
			SetTrial(trialIndex);
			SetStims();
		}

		protected virtual void SetTrial(int trialIndex) {
			// The dataset must be an EFMatMagnitudeDataset; otherwise the cast yields null.
			var dataset = Config.dataset as EFMatMagnitudeDataset;
			_trial = dataset.Trials[trialIndex];
		}

		void SetStims() {
			SetStim(StimulusLeft, _trial, _trial.numberPair.Number1, _trial.numberPair.Number1Value);
			SetStim(StimulusRight, _trial, _trial.numberPair.Number2, _trial.numberPair.Number2Value);
		}

		void SetStim(EFMatComparisonItemConfig stimConfig, EFMatComparisonDatasetItem trial, string numString, float numValue) {
			switch(trial.numberSetLabel) {
				case EFMatComparisonDatasetItem.NumberSetLabel.WholeNumbers:
				stimConfig.problemType = "whole_numbers";
				break;
				case EFMatComparisonDatasetItem.NumberSetLabel.Fractions:
				stimConfig.problemType = "fractions";
				break;
				case EFMatComparisonDatasetItem.NumberSetLabel.Fractions1:
				stimConfig.problemType = "fractions1";
				break;
				case EFMatComparisonDatasetItem.NumberSetLabel.Fractions2:
				stimConfig.problemType = "fractions2";
				break;
				case EFMatComparisonDatasetItem.NumberSetLabel.Fractions3:
				stimConfig.problemType = "fractions3";
				break;
				default:
				stimConfig.problemType = "whole_numbers";
				break;
			}
			stimConfig.isNumber = true;
			stimConfig.numString = numString;
			stimConfig.numValue = numValue;
		}
	
		public bool IsCorrect(float selectedValue) {
			// Compares with exact float equality, so selectedValue must be the identical float
			// held as the larger value, not a recomputed one.
			if (selectedValue == Trial().numberPair.LargerNumberValue) {
				return true;
			}
			return false;
		}
	}
} // namespace
