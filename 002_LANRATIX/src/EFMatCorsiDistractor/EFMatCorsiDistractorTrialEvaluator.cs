/*
 * Scores a selected direction against one distractor trial.
 */
using System;
using TaskPattern;
using EFMatCongruency;

namespace EFMatCorsiDistractor
{
	/// <summary>
	/// A trial evaluator wich works on image stimuli only.
	/// </summary>
	public class EFMatCorsiDistractorTrialEvaluator: ITrialEvaluator
	{
		private readonly EFMatCongruencyDatasetItem _trial;

		public EFMatCorsiDistractorTrialEvaluator(EFMatCongruencyDatasetItem trial)
		{
			// A null trial is rejected at construction, so Evaluate can read it without checks.
			if (trial == null)
				throw new ArgumentNullException("trial");

			_trial = trial;
		}

		/// <summary>
		/// Left is correct for TargetLeft or NonTargetRight, and Right is correct for TargetRight
		/// or NonTargetLeft; any other direction, such as Invalid, is wrong.
		/// </summary>
		public bool Evaluate(EFMatCongruencyDatasetItem.Direction selectedDirection)
		{
			return ( ((selectedDirection == EFMatCongruencyDatasetItem.Direction.Left) &&
					((_trial.stim == EFMatCongruencyDatasetItem.Stim.TargetLeft) || (_trial.stim == EFMatCongruencyDatasetItem.Stim.NonTargetRight)))
					||
					((selectedDirection == EFMatCongruencyDatasetItem.Direction.Right) &&
					((_trial.stim == EFMatCongruencyDatasetItem.Stim.TargetRight) || (_trial.stim == EFMatCongruencyDatasetItem.Stim.NonTargetLeft))));
		}

		public EFMatCongruencyDatasetItem GetTrial()
		{
			return _trial;
		}
	}
}
