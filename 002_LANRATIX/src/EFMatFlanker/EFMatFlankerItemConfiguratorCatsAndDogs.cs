/*
 * Flanker configurator that alternates the image index between trials. A counter stepped after
 * each configuration picks catIndex on odd counts and dogIndex on even ones, for the target and
 * the incongruent distractors alike.
 */
using UnityEngine;
using RALNOFEN.DataStructures.Generic;
using RALNOFEN.Scripts;
using RALNOFEN.Utility;

namespace EFMatFlanker
{
	public class EFMatFlankerItemConfiguratorCatsAndDogs : EFMatFlankerItemConfigurator
	{
		int dogOrCatCounter;
		int dogIndex;
		/// <summary>
		/// dogIndex stays 0 and catIndex stays 1, so successive trials use 0, 1, 0, 1 starting from
		/// the first.
		/// </summary>
		int catIndex = 1;

		protected override void SetTarget()
		{
			targetConfg.useImagesA = (_trial.direction == EFMatCongruency.EFMatCongruencyDatasetItem.Direction.Left) ? true : false;
			targetConfg.imagesIndex = ImagesIndex();
		}

		protected override void SetIncongruentDistractors()
		{
			foreach (var distractor in distractorConfigs)
			{
				distractor.useImagesA = (_trial.direction == EFMatCongruency.EFMatCongruencyDatasetItem.Direction.Left) ? true : false;
				distractor.useImagesA = !distractor.useImagesA;
				// Within one trial this matches the target's index, since the counter moves only
				// in UpdateCounters.
				distractor.imagesIndex = ImagesIndex();
			}
		}

		private int ImagesIndex()
		{
			return (dogOrCatCounter % 2 == 1) ? catIndex : dogIndex;
		}

		public override void UpdateCounters()
		{
			//Increment the cat and dog counter. 
			dogOrCatCounter += 1;
		}

		/// <summary>
		/// Back to zero, so the next trial uses dogIndex.
		/// </summary>
		public virtual void ResetCounters()
		{
			//Reset the counter
			dogOrCatCounter = 0;
		}
	}
}
