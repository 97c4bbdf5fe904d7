/*
 * Practice asset set that behaves exactly like the base set, passing its config straight through.
 */
namespace SimpleStimulusResponse.Task.AssetSource.AssetSet
{
    public class SimpleStimulusResponsePracticeAssetSet : SimpleStimulusResponseAssetSet
    {
        public SimpleStimulusResponsePracticeAssetSet(SimpleStimulusResponseAssetSetConfig config) : base(config)
        {
        }
    }
}
