/*
 * Holds every resource registered under one id and returns them at indices drawn from the asset
 * selector's sequence through a CyclicEnumerator. Assets must all be added before PrepareSelector,
 * and PrepareSelector must run before DistributeAsset.
 */
using Algorithm.IndexSelector;
using Algorithm.Utilities;
using SimpleStimulusResponse.Task.AssetSource.Resources;
using System;
using System.Collections.Generic;

namespace SimpleStimulusResponse.Task.AssetSource
{
    public class SimpleStimulusResponseAssetDistributor
    {
        private List<ISimpleStimulusResponseResource> assetInfos = new List<ISimpleStimulusResponseResource>();
        private IIndexSelector assetSelector;
        private CyclicEnumerator cyclicSelectorEnumerator;
        private bool prepared;

        public SimpleStimulusResponseAssetDistributor(IIndexSelector assetSelector)
        {
            this.assetSelector = assetSelector;
        }

        public void AddAsset(ISimpleStimulusResponseResource asset)
        {
            assetInfos.Add(asset);
        }

        /// <summary>
        /// Initializes the selector with the current asset count; assets added after this are not
        /// part of that count.
        /// </summary>
        public void PrepareSelector()
        {
            this.assetSelector.Initialize(assetInfos.Count);
            cyclicSelectorEnumerator = new CyclicEnumerator(((IEnumerable<int>)assetSelector).GetEnumerator());
            prepared = true;
        }

        /// <summary>
        /// Throws InvalidOperationException until PrepareSelector has run, and returns the resource
        /// at the next index the enumerator yields.
        /// </summary>
        public object DistributeAsset()
        {
            if (!prepared)
            {
                throw new InvalidOperationException("Distributor has not been prepared."
                    + " Call PrepareSelector() before DistributeAsset().");
            }

            return assetInfos[cyclicSelectorEnumerator.GetNext<int>()];
        }
    }
}
