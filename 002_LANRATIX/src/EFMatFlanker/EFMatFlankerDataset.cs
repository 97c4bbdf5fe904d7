/*
 * Builds lists of congruency trial items for the flanker task. ConstructSet creates a left and a
 * right item per round for each requested trial type and draws them out of a DepletableBag. It
 * discards and rebuilds the whole list whenever four items in a row share a direction or, in mixed
 * sets, a trial type. The remedial subclass chains a congruent-only, an incongruent-only and a
 * mixed block into Trials and records the total in Count.
 */
using System.Collections.Generic;
using UnityEngine;
using RALNOFEN.DataStructures.Generic;
using RALNOFEN.Utility;
using RALNOFEN.Scripts;

namespace EFMatFlanker
{
	public class EFMatFlankerDatasetMixedRemedial : EFMatFlankerDataset
	{
		public override EFMatFlankerDataset CreateTrials(int roundsPerStim)
		{
			//Start building trial set.
			List<EFMatCongruency.EFMatCongruencyDatasetItem> constructedTrials = new List<EFMatCongruency.EFMatCongruencyDatasetItem>();
			// Each block is checked on its own, so a run of four can still form across a block
			// boundary. Example with roundsPerStim 2: 4 congruent, 4 incongruent and 8 mixed items
			// give Count 16.
			constructedTrials.AddRange(ConstructSet(true, false, roundsPerStim));
			constructedTrials.AddRange(ConstructSet(false, true, roundsPerStim));
			constructedTrials.AddRange(ConstructSet(true, true, roundsPerStim));
			Trials = constructedTrials;
			Count = constructedTrials.Count;

			return this;
		}
	}

	public class EFMatFlankerDataset : EFMatCongruency.EFMatCongruencyDataset
	{
		public string DatasetId { get; protected set; }
		public List<EFMatCongruency.EFMatCongruencyDatasetItem> Trials { get; protected set; }

		/// <summary>
		/// The base version returns the dataset unchanged, leaving Trials as it was.
		/// </summary>
		public virtual EFMatFlankerDataset CreateTrials(int roundsPerStim)
		{
			return this;
		}

		protected List<EFMatCongruency.EFMatCongruencyDatasetItem> ConstructSet(bool congruent, bool incongruent, int trialsForEachStimType)
		{
			List<EFMatCongruency.EFMatCongruencyDatasetItem> trials = new List<EFMatCongruency.EFMatCongruencyDatasetItem>();
			// Set when a run of four is found; the do-while then starts over with a fresh bag.
			bool badSet = false;
			do
			{
				badSet = false;
				DepletableBag<EFMatCongruency.EFMatCongruencyDatasetItem> tempTrials = new DepletableBag<EFMatCongruency.EFMatCongruencyDatasetItem>();
				//Create the required amount of randlomized trials. 
				if (congruent)
				{
					// Two items per iteration, so a count of n yields n left and n right items of
					// this type.
					for (int i = 0; i < trialsForEachStimType; i++)
					{
						tempTrials.Add(new EFMatCongruency.EFMatCongruencyDatasetItem()
						{
							trialType = EFMatCongruency.EFMatCongruencyDatasetItem.TrialType.Congruent,
							direction = EFMatCongruency.EFMatCongruencyDatasetItem.Direction.Left
						});
						tempTrials.Add(new EFMatCongruency.EFMatCongruencyDatasetItem()
						{
							trialType = EFMatCongruency.EFMatCongruencyDatasetItem.TrialType.Congruent,
							direction = EFMatCongruency.EFMatCongruencyDatasetItem.Direction.Right
						});
					}
				}
				if (incongruent)
				{
					for (int i = 0; i < trialsForEachStimType; i++)
					{
						tempTrials.Add(new EFMatCongruency.EFMatCongruencyDatasetItem()
						{
							trialType = EFMatCongruency.EFMatCongruencyDatasetItem.TrialType.Incongruent,
							direction = EFMatCongruency.EFMatCongruencyDatasetItem.Direction.Left
						});
						tempTrials.Add(new EFMatCongruency.EFMatCongruencyDatasetItem()
						{
							trialType = EFMatCongruency.EFMatCongruencyDatasetItem.TrialType.Incongruent,
							direction = EFMatCongruency.EFMatCongruencyDatasetItem.Direction.Right
						});
					}
				}
				tempTrials.Reset();
				//Test for bad set
				int count = tempTrials.Count;
				for (int i = 0; i < count; i++)
				{
					trials.Add(tempTrials.PopNext());
					// Runs are checked from the fourth item on, comparing item i with the three
					// before it; with 2 congruent rounds (2 left, 2 right) no run of four
					// directions can occur.
					if (i >= 3)
					{
						// The trial-type rule applies only to mixed sets, since a single-type set
						// would always fail it.
						if (congruent && incongruent)
						{
							if (trials[i].trialType == trials[i - 1].trialType &&
								trials[i].trialType == trials[i - 2].trialType &&
								trials[i].trialType == trials[i - 3].trialType)
							{
								badSet = true;
								// Clearing ends this attempt, and trials starts empty on the next
								// pass.
								trials.Clear();
								break;
							}
						}
						if (trials[i].direction == trials[i - 1].direction &&
							trials[i].direction == trials[i - 2].direction &&
							trials[i].direction == trials[i - 3].direction)
						{
							badSet = true;
							trials.Clear();
							break;
						}
					}
				}
			} while (badSet);
			return trials;
		}
	}
}
