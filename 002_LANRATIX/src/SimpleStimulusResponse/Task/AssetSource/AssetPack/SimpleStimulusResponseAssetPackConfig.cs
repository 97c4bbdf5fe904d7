/*
 * Holds the index selector shared by a pack's distributors and the key of the pack.
 */
using Algorithm.IndexSelector;

namespace SimpleStimulusResponse.Task.AssetSource.AssetPack
{
    public class SimpleStimulusResponseAssetPackConfig
    {
        public IIndexSelector assetSelector;
        public string packKey;
    }
}
