/*
 * Fills the dataset's trials from the config's DatasetItems, copied into a new list, before the
 * base constructor groups them by difficulty.
 */
using System.Linq;

namespace SimpleStimulusResponse.Task.DataSource.Dataset
{
    public class SimpleStimulusResponseTaskPracticeDataset : SimpleStimulusResponseTaskDataset
    {
        public SimpleStimulusResponseTaskPracticeDataset(SimpleStimulusResponseDatasetConfig config) : base(config)
        {
            
        }

        public override SimpleStimulusResponseTaskDataset CreateTrials()
        {
            Trials = _config.DatasetItems.ToList();
            return this;
        }
    }
}
