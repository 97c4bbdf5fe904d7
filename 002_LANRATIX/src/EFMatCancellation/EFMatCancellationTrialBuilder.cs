/*
 * Generates task rows, each an eight-slot pattern of targets and non-targets filled with image
 * indices by stimulus type. BuildTrials prebuilds bags of patterns for 3, 4 and 5 targets with
 * EFMatCancellationRowLogisticsBuilder, which keeps only patterns without three targets in a row.
 * It then picks one combination of per-row target counts whose total is four per row and draws a
 * pattern for each row from the bag matching its count. BuildTrial turns one pattern into a row
 * and is also called directly for the first practice row. GenerateNumTargetsForNumTrials
 * enumerates the allowed count combinations.
 */
using System;
using System.Collections.Generic;
using RALNOFEN.DataStructures.Generic;
using UnityEngine;

namespace EFMatCancellation
{
	public class EFMatCancellationTrialBuilder
	{
        /// <summary>
        /// Its first entry is the offset that maps a target count to a bag index below: 3→0, 4→1,
        /// 5→2. GenerateNumTargetsForNumTrials reassigns the same values.
        /// </summary>
        private int[] possibleTargets = { 3, 4, 5 };

		public List<EFMatCancellationDatasetRow> BuildTrials(int numTrials, EFMatCancellationTaskConfig.StimType stimType)
        {
            var rowList = new List<EFMatCancellationDatasetRow>();
            var rowLogisticsBuilder = new EFMatCancellationRowLogisticsBuilder();

            //Create the possible orders of stimuli depending on the total number of targets.
            DepletableBag<bool[]> threeTargetTrialLogistics = new DepletableBag<bool[]>(rowLogisticsBuilder.RowLogisticsBuilder(3, 5), false);
            threeTargetTrialLogistics.AutoRefill = true;
            DepletableBag<bool[]> fourTargetTrialLogistics = new DepletableBag<bool[]>(rowLogisticsBuilder.RowLogisticsBuilder(4, 4), false);
            fourTargetTrialLogistics.AutoRefill = true;
            DepletableBag<bool[]> fiveTargetTrialLogistics = new DepletableBag<bool[]>(rowLogisticsBuilder.RowLogisticsBuilder(5, 3), false);
            fiveTargetTrialLogistics.AutoRefill = true;

            // Indexed by target count minus 3, so the order 3, 4, 5 must match possibleTargets.
            DepletableBag<bool[]>[] possibleLogisticsCombinations = { threeTargetTrialLogistics, fourTargetTrialLogistics, fiveTargetTrialLogistics };

            //If there's only one trial requested, generate the first trial
            if (numTrials == 1)
            {
                // A single requested row always takes its pattern from the three-target bag and
                // skips the combination search.
                var singleTrialLogistics = possibleLogisticsCombinations[0].PopNext();
                rowList.Add(BuildTrial(singleTrialLogistics, stimType));
                return rowList;
            }

            //Generate a list of valid Target Number Combinations
            var possibleTrialCombinations = GenerateNumTargetsForNumTrials(numTrials);
            // Each element is one bag of per-row counts; e.g. 3 rows give the single bag {3, 4,
            // 5}.
            possibleTrialCombinations.AutoRefill = true;

            var selectedCombination = possibleTrialCombinations.PopNext();
            selectedCombination.AutoRefill = true;
            int firstTrialNumTargets = 0;

            // The count for the first row is drawn here; the loop draws the rest after each row.
            firstTrialNumTargets = selectedCombination.PopNext();

            // A zero count would index the bag array at -3. In that case the count comes from
            // another combination drawn from possibleTrialCombinations, while later rows still
            // draw from selectedCombination.
            if (firstTrialNumTargets == 0)
            {
                firstTrialNumTargets = possibleTrialCombinations.PopNext().PopNext();
            }

            //Build and return all the trials using the selected number of targets
            for (int i = 0; i < numTrials; i++)
            {
                // Maps the count to its bag; e.g. 4 - 3 = 1 picks the four-target patterns.
                var trialLogistics = possibleLogisticsCombinations[firstTrialNumTargets - possibleTargets[0]].PopNext();
                rowList.Add(BuildTrial(trialLogistics, stimType));
                // Draws the count for the next row; after the last row, one extra count is drawn
                // and not used.
                firstTrialNumTargets = selectedCombination.PopNext();
            }

            return rowList;
        }

        /// <summary>
        /// Static so the dataset can build its first practice row from its own pattern; the row
        /// length equals targetLogistics.Length.
        /// </summary>
        public static EFMatCancellationDatasetRow BuildTrial(bool[] targetLogistics, EFMatCancellationTaskConfig.StimType stimType)
        {
            var datasetRow = new EFMatCancellationDatasetRow();
            // Fresh bags for each row. Targets use image 0 for Dogs, 1 for Cats, or a draw from
            // {0, 1} for DogsAndCats. Non-targets draw from {2, 3, 4}, {5, 6, 7} and {2 to 7} in
            // the same order. Keeping targets at 0 or 1 is what lets
            // EFMatCancellationDatasetRow.GetTargetSequence find them by image index.
            var dogBag = new DepletableBag<int>(new int[] { 0, 1 }); ;
            var catBag = new DepletableBag<int>(new int[] { 2, 3, 4, 5, 6, 7 }); ;
            var catNonBag = new DepletableBag<int>(new int[] { 2, 3, 4 });
            var dogNonBag = new DepletableBag<int>(new int[] { 5, 6, 7 });
            dogBag.AutoRefill = true;
            catBag.AutoRefill = true;
            catNonBag.AutoRefill = true;
            dogNonBag.AutoRefill = true;

            for (int i=0;i<targetLogistics.Length;i++)
            {
                // Each slot gets a fresh item; petType and state keep their defaults, Dog and
                // NotSelected.
                datasetRow.items.Add(new EFMatCancellationDatasetItem());

                if (targetLogistics[i])
                {
                    switch(stimType)
                    {
                        case EFMatCancellationTaskConfig.StimType.Dogs:
                            datasetRow.items[i].imageIndex = 0;
                            break;
                        case EFMatCancellationTaskConfig.StimType.Cats:
                            datasetRow.items[i].imageIndex = 1;
                            break;
                        case EFMatCancellationTaskConfig.StimType.DogsAndCats:
                            datasetRow.items[i].imageIndex = dogBag.PopNext();
                            break;
                        // An unknown stimulus type only logs an error; the item keeps image index
                        // 0 and is still flagged as a target from the pattern.
                        default:
                            Debug.LogError(string.Format("Unexpected stimulusType: {0}", stimType));
                            break;
                    }
                    
                    datasetRow.items[i].isTarget = true;
                }
                else
                {
                    switch (stimType)
                    {
                        case EFMatCancellationTaskConfig.StimType.Dogs:
                            datasetRow.items[i].imageIndex = catNonBag.PopNext();
                            break;
                        case EFMatCancellationTaskConfig.StimType.Cats:
                            datasetRow.items[i].imageIndex = dogNonBag.PopNext();
                            break;
                        case EFMatCancellationTaskConfig.StimType.DogsAndCats:
                            datasetRow.items[i].imageIndex = catBag.PopNext();
                            break;
                        default:
                            Debug.LogError(string.Format("Unexpected stimulusType: {0}", stimType));
                            break;
                    }

                    datasetRow.items[i].isTarget = false;
                }
            }

            return datasetRow;
        }

        /// <summary>
        /// Lists every mix of three-, four- and five-target rows that has exactly numTrials rows
        /// and a target total of four per row. Each mix becomes a bag of counts, and all mixes go
        /// into one outer bag.
        /// </summary>
        private DepletableBag<DepletableBag<int>> GenerateNumTargetsForNumTrials(int numTrials)
        {
            //Create an Array of Possible Target Counts
            DepletableBag<DepletableBag<int>> possibleTargetCombinations = new DepletableBag<DepletableBag<int>>();

            //Calculate the total number of targets from the average number of targets per trial
            possibleTargets = new int[] { 3, 4, 5 };
            int totalTargets = possibleTargets[0] + possibleTargets[1] + possibleTargets[2];
            // Evaluates left to right as (12 / 3) * numTrials, so it is the target total, not a
            // per-row mean; e.g. 5 rows give 20.
            int average = totalTargets / possibleTargets.Length * numTrials;

            int maxPossibleFiveTargetTrials;
            // Each of the three blocks takes the larger of numTrials and average divided by 3, 4
            // or 5, with integer division; e.g. 5 rows give bounds 6, 5 and 5 for i, j and k.
            if (numTrials > average / possibleTargets[0])
            {
                maxPossibleFiveTargetTrials = numTrials;
            }
            else
            {
                maxPossibleFiveTargetTrials = average / possibleTargets[0];
            }

            int maxPossibleFourTargetTrials;
            if (numTrials > average / possibleTargets[1])
            {
                maxPossibleFourTargetTrials = numTrials;
            }
            else
            {
                maxPossibleFourTargetTrials = average / possibleTargets[1];
            }

            int maxPossibleThreeTargetTrials;
            if (numTrials > average / possibleTargets[2])
            {
                maxPossibleThreeTargetTrials = numTrials;
            }
            else
            {
                maxPossibleThreeTargetTrials = average / possibleTargets[2];
            }

            for (int i = 0; i < maxPossibleFiveTargetTrials; i++)
            {
                for (int j = 0; j < maxPossibleFourTargetTrials; j++)
                {
                    for (int k = 0; k < maxPossibleThreeTargetTrials; k++)
                    {
                        // i counts three-target rows, j four-target rows and k five-target rows.
                        // For 5 rows, (1, 3, 1) and (2, 1, 2) pass, giving bags {3, 4, 4, 4, 5}
                        // and {3, 3, 4, 5, 5}.
                        if ((3 * i + 4 * j + 5 * k) == average && i + j + k == numTrials)
                        {
                            DepletableBag<int> possibleTargetCombination = new DepletableBag<int>();
                            for (int loopFive = 0; loopFive < i; loopFive++)
                            {
                                possibleTargetCombination.Add(3);
                            }
                            for (int loopFour = 0; loopFour < j; loopFour++)
                            {
                                possibleTargetCombination.Add(4);
                            }
                            for (int loopThree = 0; loopThree < k; loopThree++)
                            {
                                possibleTargetCombination.Add(5);
                            }

                            possibleTargetCombinations.Add(possibleTargetCombination);
                        }
                    }
                }
            }

            // Empty if no combination passes the test.
            return possibleTargetCombinations;
        }
    }
}
