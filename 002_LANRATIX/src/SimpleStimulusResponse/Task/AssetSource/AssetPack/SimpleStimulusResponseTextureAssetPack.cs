/*
 * Image asset pack: it keeps the downloaded textures, keyed by file name, with the resource info
 * array, and on Initialize registers each texture as a SimpleStimulusResponseImageResource under
 * the id of the resource entry whose file name matches.
 */
using LightJson;
using SimpleStimulusResponse.Task.AssetSource.Resources;
using System.Collections.Generic;
using UnityEngine;

namespace SimpleStimulusResponse.Task.AssetSource.AssetPack
{
    public class SimpleStimulusResponseTextureAssetPack : SimpleStimulusResponseAssetPack
    {
        private readonly Dictionary<string, Texture2D> downloadedImages;
        private readonly JsonArray resourcesInfoArray;

        public SimpleStimulusResponseTextureAssetPack(SimpleStimulusResponseAssetPackConfig config, Dictionary<string, Texture2D> downloadedImages, JsonArray resourcesInfoArray) : base(config)
        {
            this.downloadedImages = downloadedImages;
            this.resourcesInfoArray = resourcesInfoArray;
        }

        protected override SimpleStimulusResponseAssetPack CreateEntries()
        {
            AddIdToAssetPairs<Texture2D, SimpleStimulusResponseImageResource>(
                downloadedImages, resourcesInfoArray);

            return this;
        }
    }
}
