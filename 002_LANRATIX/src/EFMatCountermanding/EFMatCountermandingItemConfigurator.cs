/*
 * Turns the dataset item for the current trial index into stimulus settings. UpdateConfiguration
 * first looks up the trial in the countermanding dataset, then maps its stim to a problem type, an
 * image set and an image index on StimulusConfig.
 */
using EFMatCongruency;

namespace EFMatCountermanding
{
    public class EFMatCountermandingItemConfigurator : EFMatCongruencyItemConfigurator
    {
        public EFMatCongruencyItemConfig StimulusConfig { get; protected set; }

        protected override void CreateConfigs()
        {
            // Created once and reused, so values written for one trial remain until a later trial
            // overwrites them.
            if (StimulusConfig == null)
                StimulusConfig = new EFMatCongruencyItemConfig();
        }

        public override void UpdateConfiguration()
        {
            // SetStims reads _trial, so the lookup has to come first.
            SetTrial(trialIndex);
            SetStims();
        }
           
        protected virtual void SetTrial(int trialIndex)
        {
            EFMatCountermandingDataset dataset = Config.dataset as EFMatCountermandingDataset;

            // Config.dataset must be an EFMatCountermandingDataset whose Trials already has an
            // entry at trialIndex; an index past the end throws.
            _trial = dataset.Trials[trialIndex];
        }

        void SetStims()
        {
            switch (_trial.stim)
            {
            // An unrecognised stim changes nothing and leaves the previous trial's settings in
            // place.
            default:
                break;
            // The side picks the image set (left uses images A) and the type picks the index (0
            // for target, 1 for non-target).
            case EFMatCongruencyDatasetItem.Stim.TargetLeft:
                StimulusConfig.problemType = "target";
                StimulusConfig.useImagesA = true;
                StimulusConfig.imagesIndex = 0;
                break;
            case EFMatCongruencyDatasetItem.Stim.TargetRight:
                StimulusConfig.problemType = "target";
                StimulusConfig.useImagesA = false;
                StimulusConfig.imagesIndex = 0;
                break;
            case EFMatCongruencyDatasetItem.Stim.NonTargetLeft:
                StimulusConfig.problemType = "non_target";
                StimulusConfig.useImagesA = true;
                StimulusConfig.imagesIndex = 1;
                break;
            case EFMatCongruencyDatasetItem.Stim.NonTargetRight:
                StimulusConfig.problemType = "non_target";
                StimulusConfig.useImagesA = false;
                StimulusConfig.imagesIndex = 1;
                break;
            }
        }
    }
}
