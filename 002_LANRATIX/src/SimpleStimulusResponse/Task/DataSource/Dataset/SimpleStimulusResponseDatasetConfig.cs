using SimpleStimulusResponse.Task.DataSource.Dataset.Algorithm.AdaptiveDifficultyAlgorithm;
using SimpleStimulusResponse.Task.DataSource.Dataset.Algorithm.IndexSelector;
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
