/*
 * Holds what a dataset is built from: the adaptive difficulty algorithm, the index selector kept
 * as ProgressionAlgorithm, and the list of dataset items.
 */
using Algorithm.AdaptiveDifficultyAlgorithm;
using Algorithm.IndexSelector;
using System.Collections.Generic;

namespace SimpleStimulusResponse.Task.DataSource.Dataset
{
    public class SimpleStimulusResponseDatasetConfig
    {
        public IAdaptiveDifficultyAlgorithm AdaptiveDifficultyAlgorithm;

        public IIndexSelector ProgressionAlgorithm;


        public List<SimpleStimulusResponseTaskDatasetItem> DatasetItems;
    }
}
