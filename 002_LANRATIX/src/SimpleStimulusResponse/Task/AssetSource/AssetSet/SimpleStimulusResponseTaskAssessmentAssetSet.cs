/*
 * Assessment asset set that behaves exactly like the base set, passing its config straight through
 * to it.
 */
namespace SimpleStimulusResponse.Task.AssetSource.AssetSet
{
    public class SimpleStimulusResponseTaskAssessmentAssetSet : SimpleStimulusResponseAssetSet
    {
        public SimpleStimulusResponseTaskAssessmentAssetSet(SimpleStimulusResponseAssetSetConfig config) : base(config)
        {
        }
    }
}
