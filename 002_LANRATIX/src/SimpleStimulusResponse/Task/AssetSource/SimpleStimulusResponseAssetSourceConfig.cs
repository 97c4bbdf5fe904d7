/*
 * Inputs for the asset source: data accessors for the assessment and practice versions, the
 * selector passed to every asset set, and whether a practice set is built.
 */
using Algorithm.IndexSelector;
using SimpleStimulusResponse.Task.DataSource.DataAccessor;

namespace SimpleStimulusResponse.Task.AssetSource
{
    public class SimpleStimulusResponseAssetSourceConfig
    {
        public ISimpleStimulusResponseVersionDataAccessor assessmentDataAccessor;
        public IIndexSelector assetSelector;

        public ISimpleStimulusResponseVersionDataAccessor practiceDataAccessor;

        public bool UsePractice;
    }
}
