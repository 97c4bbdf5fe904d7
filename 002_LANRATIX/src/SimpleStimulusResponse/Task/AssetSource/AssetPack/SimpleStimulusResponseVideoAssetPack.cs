/*
 * Video asset pack whose assets are path strings keyed by file name; on Initialize each path
 * becomes a SimpleStimulusResponseVideoResource under the id of the resource entry whose file name
 * matches.
 */
using LightJson;
using SimpleStimulusResponse.Task.AssetSource.Resources;
using System.Collections.Generic;

namespace SimpleStimulusResponse.Task.AssetSource.AssetPack
{
    public class SimpleStimulusResponseVideoAssetPack : SimpleStimulusResponseAssetPack
    {
        private Dictionary<string, string> downloadedVideos;
        private JsonArray resourcesInfoArray;

        public SimpleStimulusResponseVideoAssetPack(SimpleStimulusResponseAssetPackConfig config, Dictionary<string, string> downloadedVideos, JsonArray resourcesInfoArray) : base(config)
        {
            this.downloadedVideos = downloadedVideos;
            this.resourcesInfoArray = resourcesInfoArray;
        }

        protected override SimpleStimulusResponseAssetPack CreateEntries()
        {
            AddIdToAssetPairs<string, SimpleStimulusResponseVideoResource>(
                downloadedVideos, resourcesInfoArray);

            return this;
        }
    }
}
