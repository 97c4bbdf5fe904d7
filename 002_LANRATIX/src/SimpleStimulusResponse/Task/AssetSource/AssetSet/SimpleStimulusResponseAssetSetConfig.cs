/*
 * Inputs for one asset set: the data accessor for its version and the selector shared by its
 * packs.
 */
using Algorithm.IndexSelector;
using SimpleStimulusResponse.Task.DataSource.DataAccessor;

namespace SimpleStimulusResponse.Task.AssetSource.AssetSet
{
    public class SimpleStimulusResponseAssetSetConfig
    {
        public ISimpleStimulusResponseVersionDataAccessor DataAccessor;
        public IIndexSelector AssetSelector;
    }
}
