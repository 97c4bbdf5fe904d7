/*
 * Builds the left and right stimulus configs for the current Stroop trial from the dataset.
 * UpdateConfiguration loads the dataset item at trialIndex into the inherited _trial field. It
 * then copies each side's value, size and stimulus type into an EFMatStroopItemConfig that is
 * reused across trials, and draws random slot positions for non-number stimuli. IsCorrect later
 * checks a chosen value against the larger number of the same trial.
 */
using System.Collections.Generic;
using UnityEngine;

namespace EFMatStroop
{
    public class EFMatStroopItemConfigurator : EFMatComparison.EFMatComparisonItemConfigurator
    {
        protected System.Random rand = new System.Random();

        private EFMatStroopItemConfiguratorConfig _config => Config as EFMatStroopItemConfiguratorConfig;

        public EFMatStroopItemConfig StimulusLeft { get; protected set; }
        public EFMatStroopItemConfig StimulusRight { get; protected set; }

        protected override void CreateConfigs()
        {
            // Configs are created only when missing, so the same objects are updated on every
            // trial.
            if (StimulusLeft == null)
            {
                StimulusLeft = new EFMatStroopItemConfig();
            }

            if (StimulusRight == null)
            {
                StimulusRight = new EFMatStroopItemConfig();
            }
        }

        public override void UpdateConfiguration()
        {
            SetTrial(trialIndex);
            SetStims();
        }

        protected virtual void SetTrial(int trialIndex)
        {
            // Config.dataset must be an EFMatStroopDataset that holds an entry at trialIndex.
            EFMatStroopDataset dataset = Config.dataset as EFMatStroopDataset;

            _trial = dataset.Trials[trialIndex];
        }

        private void SetStims()
        {
            // The cast truncates number values to int, e.g. 3.9 becomes 3.
            SetStim(StimulusLeft, (int) _trial.numberPair.Number1Value, _trial.leftStimulusSize, _trial.stimType);
            SetStim(StimulusRight, (int) _trial.numberPair.Number2Value, _trial.rightStimulusSize, _trial.stimType);
        }

        private void SetStim(EFMatStroopItemConfig itemConfig, int numValue,
            EFMatComparison.EFMatComparisonDatasetItem.StimulusSize stimulusSize,
            EFMatComparison.EFMatComparisonDatasetItem.StimType stimType)
        {
            itemConfig.isNumber = stimType == EFMatComparison.EFMatComparisonDatasetItem.StimType.Numbers;
            itemConfig.numValue = numValue;
            itemConfig.isShape = stimType == EFMatComparison.EFMatComparisonDatasetItem.StimType.Dots;
            itemConfig.shapeIndex = 0;
            itemConfig.isLarge = stimulusSize == EFMatComparison.EFMatComparisonDatasetItem.StimulusSize.Large;
            itemConfig.imageIndex = 0;

            // Number stimuli keep whatever RandomImageLocations they already had; every other
            // type, not only Dots, gets new slots.
            if (itemConfig.isNumber == true) return;
                
            itemConfig.RandomImageLocations = RandomImageLocations(numValue, _config.imageSlotCount);
        }

        private HashSet<int> RandomImageLocations(int numValue, int imageSlotCount)
        {
            HashSet<int> imageLocations = new HashSet<int>();
            // The set drops duplicate draws, so the loop runs until it finds numValue distinct
            // slots: numValue 3 with 6 slots yields three different indices from 0 to 5. It only
            // finishes when numValue is no greater than imageSlotCount.
            while (imageLocations.Count < numValue)
            {
                imageLocations.Add(rand.Next(0, imageSlotCount));
            }

            return imageLocations;
        }

        public bool IsCorrect(float selectedValue)
        {
            float trueResult;
            float value1 = Trial().numberPair.Number1Value;
            float value2 = Trial().numberPair.Number2Value;

            // For 4 and 7 only 7 is correct; when both values are equal, that shared value is
            // correct.
            trueResult = value1 > value2 ? value1 : value2;

            if (selectedValue == trueResult)
            {
                return true;
            }

            return false;
        }
    }
}
