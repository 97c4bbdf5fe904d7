/*
 * Fills the assessment dataset's trials with every configured dataset item, in config order, and
 * returns itself so calls can be chained.
 */
using System.Linq;

namespace SimpleStimulusResponse.Task.DataSource.Dataset
{
    public class SimpleStimulusResponseTaskAssessmentDataset : SimpleStimulusResponseTaskDataset
    {
        public SimpleStimulusResponseTaskAssessmentDataset(SimpleStimulusResponseDatasetConfig config) : base(config)
        {

        }

        public override SimpleStimulusResponseTaskDataset CreateTrials()
        {
            // ToList builds a new list, so later changes to Trials leave the config's list
            // untouched, though the items themselves are shared.
            Trials = _config.DatasetItems.ToList();
            return this;
        }
    }
}
