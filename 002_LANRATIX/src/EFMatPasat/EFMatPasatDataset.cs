/*
 * Generates summing trials one at a time, pairing each new cue with the previous cue to form the
 * sum. Count only reports the configured trial count; NextTrial makes each trial on demand.
 */
using System.Collections.Generic;
using UnityEngine;
using EFMat;

namespace EFMatPasat {
    public class EFMatPasatDataset {
        public int Count { get; protected set; }
        public List<EFMatPasatDatasetItem> Trials { get; protected set; }

        private EFMatPasatDatasetConfig Config { get; set; }

        private System.Random rand = new System.Random();


        public EFMatPasatDataset(EFMatPasatDatasetConfig config) {
            Configure(config);
        }


        protected void Configure(EFMatPasatDatasetConfig config) {
            Config = config;
            Count = Config.numTrials;
        }


        /// <summary>
        /// Redraws the new cue until it differs from the previous cue, the pair's sum lies in
        /// minSum..maxSum and the sum differs from the last one. E.g. with bounds 6..14, previous
        /// cue 4 and previous sum 9, draws from 1..12 keep only 2, 3 or 6..10. With no previous
        /// item the first number is -1, so the draw must lie in 7..12 and the stored sum is one
        /// less than the cue.
        /// </summary>
        public EFMatPasatDatasetItem NextTrial(EFMatPasatDatasetItem previousItem, EFMatPasatDatasetItem.TrialBlock trialBlock ) {
            int previousSum = previousItem == null ? -1 : previousItem.sum;
            int previousCue = previousItem == null ? -1 : previousItem.currentCueNumber;
            int firstNumber = previousCue;
            int minSum = Config.minSum;
            int maxSum = Config.maxSum;

            int secondNumber;
            do {
                // Random.Next excludes its upper bound, so with maxSum 14 the candidates are 1 to
                // 12.
                secondNumber = this.rand.Next(1, maxSum - 1);
            } while (firstNumber == secondNumber || firstNumber + secondNumber > maxSum || firstNumber + secondNumber < minSum || previousSum == firstNumber + secondNumber);

            return new EFMatPasatDatasetItem() {
                currentCueNumber = secondNumber,
                previousCueNumber = firstNumber,
                sum = firstNumber + secondNumber,
                minSum = minSum,
                maxSum = maxSum
            };
        }
    }
}
