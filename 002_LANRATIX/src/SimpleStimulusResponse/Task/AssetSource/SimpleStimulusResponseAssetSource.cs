/*
 * Builds and looks up asset sets by key. Configure stores the config and creates an "assessment"
 * set in every case, plus a "practice" set only when UsePractice is true; both use the config's
 * asset selector. AssetSetWithKey returns null for a missing key, so asking for "practice" with
 * practice off yields null.
 */
using SimpleStimulusResponse.Task.AssetSource.AssetSet;
using System.Collections.Generic;

namespace SimpleStimulusResponse.Task.AssetSource
{
    public class SimpleStimulusResponseAssetSource
    {
        protected Dictionary<string, SimpleStimulusResponseAssetSet> _assetSets;
        protected SimpleStimulusResponseAssetSourceConfig _config;

        public void Configure(SimpleStimulusResponseAssetSourceConfig config)
        {
            _config = config;
            CreateAssetSets();
        }

        /// <summary>
        /// Replaces the whole dictionary, so calling Configure again discards the earlier sets and
        /// rebuilds them, including every asset pack.
        /// </summary>
        protected virtual void CreateAssetSets()
        {
            _assetSets = new Dictionary<string, SimpleStimulusResponseAssetSet>();
            var practiceConfig = new SimpleStimulusResponseAssetSetConfig
            {
                DataAccessor = _config.practiceDataAccessor,
                AssetSelector = _config.assetSelector
            };

            var testConfig = new SimpleStimulusResponseAssetSetConfig
            {
                DataAccessor = _config.assessmentDataAccessor,
                AssetSelector = _config.assetSelector
            };

            if (_config.UsePractice)
            {
                _assetSets.Add("practice", new SimpleStimulusResponsePracticeAssetSet(practiceConfig));
            }
            _assetSets.Add("assessment", new SimpleStimulusResponseTaskAssessmentAssetSet(testConfig));
        }

        public virtual SimpleStimulusResponseAssetSet AssetSetWithKey(string key)
        {
            if (!_assetSets.ContainsKey(key))
            {
                return null;
            }
            return _assetSets[key];
        }
    }
}
