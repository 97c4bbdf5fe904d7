/*
 * Audio asset pack: it keeps the downloaded streams, keyed by file name, with the resource info
 * array, and on Initialize registers each stream as a SimpleStimulusResponseAudioResource under
 * the id of the resource entry whose file name matches.
 */
using RALNOFEN.Audio;
using LightJson;
using SimpleStimulusResponse.Task.AssetSource.Resources;
using System.Collections.Generic;

namespace SimpleStimulusResponse.Task.AssetSource.AssetPack
{
    public class SimpleStimulusResponseAudioClipAssetPack : SimpleStimulusResponseAssetPack
    {
        private readonly Dictionary<string, IBGCStream> downloadedAudio;
        private readonly JsonArray resourcesInfoArray;

        public SimpleStimulusResponseAudioClipAssetPack(SimpleStimulusResponseAssetPackConfig config, Dictionary<string, IBGCStream> downloadedAudio, JsonArray resourcesInfoArray) : base(config)
        {
            this.downloadedAudio = downloadedAudio;
            this.resourcesInfoArray = resourcesInfoArray;
        }

        protected override SimpleStimulusResponseAssetPack CreateEntries()
        {
            AddIdToAssetPairs<IBGCStream, SimpleStimulusResponseAudioResource>(
                downloadedAudio, resourcesInfoArray);

            return this;
        }
    }
}
