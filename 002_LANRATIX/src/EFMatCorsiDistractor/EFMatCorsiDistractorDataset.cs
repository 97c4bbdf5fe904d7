/*
 * Produces a stream of image trials for the distractor. Every trial is congruent and of the Images
 * type, and it takes one image set (A or B) and one target side from two depletable bags filled
 * from the config's balance counts. Each NextTrial also replaces Evaluator with one built for that
 * trial, so Evaluator scores the most recent trial.
 */
using System.Collections.Generic;
using TaskPattern;
using EFMatCongruency;
using RALNOFEN.DataStructures.Generic;

namespace EFMatCorsiDistractor
{
	/// <summary>
	/// Data set treats images as stimuli by ignoring emotion and using the emo image A or B.
	/// </summary>
	public class EFMatCorsiDistractorDataset : EFMatCongruency.EFMatCongruencyDataset
	{
		/// <summary>
		/// Filled with StimABalance copies of A, then StimBBalance copies of B; with the defaults
		/// of 3 and 3 it holds A, A, A, B, B, B.
		/// </summary>
		private DepletableBag<EFMatCongruencyDatasetItem.StimImage> _stimImagesBag;
		private DepletableBag<EFMatCongruencyDatasetItem.Stim> _stimTargetBag;
		protected readonly EFMatCorsiDistractorDatasetConfig _config;

		public EFMatCorsiDistractorTrialEvaluator Evaluator { get; private set; }

		public EFMatCorsiDistractorDataset(EFMatCorsiDistractorDatasetConfig config)
		{
			_config = config;
			_stimImagesBag = new DepletableBag<EFMatCongruencyDatasetItem.StimImage>(GenerateStimImages(), true);
			_stimTargetBag = new DepletableBag<EFMatCongruencyDatasetItem.Stim>(GenerateStims(), true);
		}

		private EFMatCorsiDistractorTrialEvaluator CreateEvaluator(EFMatCongruencyDatasetItem trial)
		{
			return new EFMatCorsiDistractorTrialEvaluator(trial);
		}

		public EFMatCongruencyDatasetItem NextTrial(bool previousTrialCorrect)
		{ // ignore previousTrialCorrect
			EFMatCongruencyDatasetItem trial = CreateTrial();
			Evaluator = CreateEvaluator(trial);
			return trial;
		}

		private IEnumerable<EFMatCongruencyDatasetItem.StimImage> GenerateStimImages()
		{
			for (var i = 0; i < _config.StimABalance; i++) yield return EFMatCongruencyDatasetItem.StimImage.A;
			for (var i = 0; i < _config.StimBBalance; i++) yield return EFMatCongruencyDatasetItem.StimImage.B;
		}

		/// <summary>
		/// A count of zero or less yields no items for that side.
		/// </summary>
		private IEnumerable<EFMatCongruencyDatasetItem.Stim> GenerateStims()
		{
			for (var i = 0; i < _config.LeftBalance; i++) yield return EFMatCongruencyDatasetItem.Stim.TargetLeft;
			for (var i = 0; i < _config.RightBalance; i++) yield return EFMatCongruencyDatasetItem.Stim.TargetRight;
		}

		// Uses data sequence container to simplify item picking.
		protected EFMatCongruencyDatasetItem CreateTrial()
		{
			var item = new EFMatCongruencyDatasetItem
			{
				trialType = EFMatCongruencyDatasetItem.TrialType.Congruent,
				stimType = EFMatCongruencyDatasetItem.StimType.Images,
				stimImage = _stimImagesBag.PopNext(),
				stim = _stimTargetBag.PopNext(),
			};
			return item;
		}
	}
}
