/*
 * Turns a number set into a list of comparison trials, one per pair, swapping the two numbers in
 * at most half of them. CreateTrials returns the dataset itself, so the call can be chained.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using RALNOFEN.DataStructures.Generic;

namespace EFMatMagnitude
{
    using RALNOFEN.DataStructures.Generic;
    using EFMatComparison;

    [Serializable]
    public class EFMatMagnitudeDataset : EFMatComparisonDataset
    {
        public List<EFMatComparisonDatasetItem> Trials { get; protected set; }
        /// <summary>
        /// One generator per dataset instance, used for the swap coin flips.
        /// </summary>
        private System.Random rand = new System.Random();

        public EFMatMagnitudeDataset CreateTrials(IEFMatMagnitudeNumberSet numberSet, EFMatComparisonDatasetItem.NumberSetLabel numberSetLabel)
        {
            Trials = new List<EFMatComparisonDatasetItem>();
            // Every pair is added to the bag before any is drawn, and PopNext decides the draw
            // order.
            var bag = new DepletableBag<EFMatComparisonNumberPair>();
            bag.AutoRefill = true;

            int len = numberSet.StimulusSet.Count;
            int i;
            for (i = 0; i < len; i++)
            {
                bag.Add(new EFMatComparisonNumberPair(numberSet.StimulusSet[i].Item1, numberSet.StimulusSet[i].Item2));
            }
            
            int swappedCount = 0;
            for (i = 0; i < len; i++)
            {
                EFMatComparisonDatasetItem dsi;
                // A coin flip decides each swap, capped at len/2 with integer division: 5 pairs
                // allow at most 2 swaps, and 1 pair allows none.
                if (rand.Next(0, 2) == 0 && swappedCount < len/2)
                {
                    dsi = new EFMatComparisonDatasetItem
                    {
                        numberSetLabel = numberSetLabel,
                        stimType = EFMatComparisonDatasetItem.StimType.Numbers,
                        numberPair = bag.PopNext().SwapValues()
                    };
                    swappedCount++;
                } else
                {
                    dsi = new EFMatComparisonDatasetItem
                    {
                        numberSetLabel = numberSetLabel,
                        stimType = EFMatComparisonDatasetItem.StimType.Numbers,
                        numberPair = bag.PopNext()
                    };
                }
                

                Trials.Add(dsi);
            }

            // Count equals the number of pairs; an empty number set gives no trials and a Count of
            // 0.
            Count = Trials.Count;
        
            return this;
        }
    }
}
