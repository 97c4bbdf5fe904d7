/*
 * Turns the dataset item at trialIndex into display settings for one target and four distractors.
 * UpdateConfiguration runs in a fixed order. SetTrial loads the item, SetTarget picks image set A
 * for a left item, and SetDistractors matches or flips that choice by trial type. UpdateCounters
 * then lets subclasses step per-trial state. IsCorrect compares a response direction with the
 * current trial's direction.
 */
using System.Collections.Generic;
using UnityEngine;
using RALNOFEN.DataStructures.Generic;
using RALNOFEN.Scripts;
using RALNOFEN.Utility;

namespace EFMatFlanker
{
	public class EFMatFlankerItemConfigurator : EFMatCongruency.EFMatCongruencyItemConfigurator
	{
		public EFMatCongruency.EFMatCongruencyItemConfig targetConfg;
		public List<EFMatCongruency.EFMatCongruencyItemConfig> distractorConfigs;

		public override void UpdateConfiguration()
		{
			// SetTarget and SetDistractors read _trial, so SetTrial must come first.
			SetTrial(trialIndex);
			SetTarget();
			SetDistractors();
			UpdateCounters();
		}

		protected override void CreateConfigs()
		{
			if (targetConfg == null)
				targetConfg = new EFMatCongruency.EFMatCongruencyItemConfig();

			// An existing list is kept whatever its length; four entries are created only when no
			// list exists.
			if (distractorConfigs != null)
				return;

			distractorConfigs = new List<EFMatCongruency.EFMatCongruencyItemConfig>();
			distractorConfigs.Add(new EFMatCongruency.EFMatCongruencyItemConfig());
			distractorConfigs.Add(new EFMatCongruency.EFMatCongruencyItemConfig());
			distractorConfigs.Add(new EFMatCongruency.EFMatCongruencyItemConfig());
			distractorConfigs.Add(new EFMatCongruency.EFMatCongruencyItemConfig());
		}

		protected virtual void SetTrial(int trialIndex)
		{
			// Expects Config.dataset to be an EFMatFlankerDataset and trialIndex to be within
			// Trials; another type gives null, and an index outside the list throws
			// ArgumentOutOfRangeException.
			EFMatFlankerDataset trials = Config.dataset as EFMatFlankerDataset;
			_trial = trials.Trials[trialIndex];
		}

		protected virtual void SetTarget()
		{
			targetConfg.useImagesA = (_trial.direction == EFMatCongruency.EFMatCongruencyDatasetItem.Direction.Left) ? true : false;
			targetConfg.imagesIndex = 0;
		}

		private void SetDistractors()
		{
			if (_trial.trialType == EFMatCongruency.EFMatCongruencyDatasetItem.TrialType.Congruent)
			{
				SetCongruentDistractors();
			}
			else
			{
				SetIncongruentDistractors();
			}
		}

		protected virtual void SetCongruentDistractors()
		{
			foreach (var distractor in distractorConfigs)
			{
				distractor.useImagesA = targetConfg.useImagesA;
				distractor.imagesIndex = targetConfg.imagesIndex;
			}
		}

		protected virtual void SetIncongruentDistractors()
		{
			foreach (var distractor in distractorConfigs)
			{
				// Example: a Left item gives true, flipped to false, so the distractors show set B
				// while the target shows set A.
				distractor.useImagesA = (_trial.direction == EFMatCongruency.EFMatCongruencyDatasetItem.Direction.Left) ? true : false;
				distractor.useImagesA = !distractor.useImagesA;
				distractor.imagesIndex = targetConfg.imagesIndex;
			}
		}

		public virtual void UpdateCounters()
		{

		}

		public virtual void ResetCounters()
		{

		}

		public bool IsCorrect(EFMatCongruency.EFMatCongruencyDatasetItem.Direction response)
		{
			// Only a response equal to the current trial's direction counts as correct.
			if (response == Trial().direction)
			{
				return true;
			}
			return false;
		}
	}
}
