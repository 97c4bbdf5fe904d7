/*
 * Maps string ids to distributors, each holding every resource registered under that id and
 * handing them out through the pack's asset selector. Construction only stores the config;
 * Initialize runs the subclass's CreateEntries, which registers resources through AddEntry, and
 * then prepares every distributor so that GetAsset can work. AddIdToAssetPairs matches downloaded
 * files to their JSON resource entries by file name to find each id.
 */
using Algorithm.IndexSelector;
using LightJson;
using SimpleStimulusResponse.Task.AssetSource.Resources;
using System;
using System.Collections.Generic;

namespace SimpleStimulusResponse.Task.AssetSource.AssetPack
{
    public class SimpleStimulusResponseAssetPack
    {
        public SimpleStimulusResponseAssetPackConfig config;

        protected Dictionary<string, SimpleStimulusResponseAssetDistributor> IdToDistributor { get; private set; }
            = new Dictionary<string, SimpleStimulusResponseAssetDistributor>();

        public SimpleStimulusResponseAssetPack(SimpleStimulusResponseAssetPackConfig config)
        {
            this.config = config;
        }

        /// <summary>
        /// Entries must be added before PrepareDistributors, because each selector is initialized
        /// with the count of assets its distributor holds at that moment.
        /// </summary>
        public SimpleStimulusResponseAssetPack Initialize()
        {
            CreateEntries();
            PrepareDistributors();
            return this;
        }

        protected virtual SimpleStimulusResponseAssetPack CreateEntries()
        {
            return this;
        }

        protected void PrepareDistributors()
        {
            foreach (var distributor in IdToDistributor.Values)
            {
                distributor.PrepareSelector();
            }
        }

        /// <summary>
        /// Throws KeyNotFoundException for an unknown id; ContainsID can check first.
        /// </summary>
        public System.Object GetAsset(string id)
        {
            return IdToDistributor[id].DistributeAsset();
        }

        /// <summary>
        /// Repeated ids build up one distributor; two resources with id "a" give a single
        /// distributor holding both. Every distributor receives the same config.assetSelector
        /// instance.
        /// </summary>
        protected void AddEntry(string id, ISimpleStimulusResponseResource asset)
        {
            if (!IdToDistributor.ContainsKey(id))
            {
                IdToDistributor.Add(id, new SimpleStimulusResponseAssetDistributor(config.assetSelector));
                IdToDistributor[id].AddAsset(asset);
            }
            else
            {
                IdToDistributor[id].AddAsset(asset);
            }
        }

        /// <summary>
        /// For each downloaded asset, it scans the resource array for the first entry whose "file"
        /// equals the asset's key and registers the asset under that entry's "id", wrapped in a new
        /// AssetInfo along with the JSON entry.
        /// </summary>
        protected void AddIdToAssetPairs<T, AssetInfo>(
            Dictionary<string, T> downloadedAssets, JsonArray resourcesInfoArray)
            where AssetInfo : SimpleStimulusResponseResourceBase, new()
        {
            foreach (var downloadedAsset in downloadedAssets)
            {
                string id = "";
                for (int i = 0; i < resourcesInfoArray.Count; ++i)
                {
                    JsonObject resource = (JsonObject)resourcesInfoArray[i];
                    string file = (string)resource.Get("file", "");

                    if (file == downloadedAsset.Key)
                    {
                        id = (string)resource.Get("id", "");
                        AddEntry(id, new AssetInfo {
                            AssetObject = downloadedAsset.Value,
                            ResourceInfo = resource
                        });
                        break;
                    }
                }
                // When no entry's file name matches, the id stays empty and the asset is only
                // logged, not registered.
                if(id == "")
                { 
                    UnityEngine.Debug.LogError("Could not find resourceID for " 
                        + downloadedAsset.Key + ". It was not added to AssetSet.");
                }
            }
        }

        public bool ContainsID(string id)
        {
            return IdToDistributor.ContainsKey(id);
        }
    }
}
