/*
 * Groups the assets of one data version into four packs keyed "label", "image", "audio" and
 * "video". The constructor builds all four at once from the data accessor. The "resources" array
 * is read first because every pack uses it to map files or labels to ids and resource info. Each
 * pack gets its own config but shares the set's asset selector. The typed FetchAsset reports an
 * unknown pack or id through success = false, while the untyped FetchAsset throws on either.
 */
using Algorithm.IndexSelector;
using RALNOFEN.Audio;
using LightJson;
using SimpleStimulusResponse.Task.AssetSource.AssetPack;
using SimpleStimulusResponse.Task.AssetSource.Resources;
using SimpleStimulusResponse.Task.DataSource.DataAccessor;
using System.Collections.Generic;
using UnityEngine;

namespace SimpleStimulusResponse.Task.AssetSource.AssetSet
{
    public class SimpleStimulusResponseAssetSet
    {
        private Dictionary<string, SimpleStimulusResponseAssetPack> _assetPacks;
        private SimpleStimulusResponseAssetSetConfig _config;

        /// <summary>
        /// The "resources" array from the accessor's ResourcesJson, shared by all four packs.
        /// </summary>
        private JsonArray resourcesInfo;

        public SimpleStimulusResponseAssetSet(SimpleStimulusResponseAssetSetConfig config)
        {
            _config = config;
            // Must be read before CreateAssetPacks, because every pack constructor receives this
            // array.
            resourcesInfo = GetJsonArraySafe(_config.DataAccessor.ResourcesJson, "resources");
            CreateAssetPacks();
        }

        private void CreateAssetPacks()
        {
            _assetPacks = new Dictionary<string, SimpleStimulusResponseAssetPack>();
            string labelPackKey = "label";
            _assetPacks.Add(labelPackKey, CreateLabelAssetPack(labelPackKey));
            string imagePackKey = "image";
            _assetPacks.Add(imagePackKey, CreateImageAssetPack(imagePackKey));
            string audioPackKey = "audio";
            _assetPacks.Add(audioPackKey, CreateAudioAssetPack(audioPackKey));
            string videoPackKey = "video";
            _assetPacks.Add(videoPackKey, CreateVideoAssetPack(videoPackKey));
        }

        /// <summary>
        /// Each successful fetch advances that id's distributor. The distributed object is the
        /// resource wrapper, such as SimpleStimulusResponseImageResource, rather than the raw
        /// texture or stream, so T must match the wrapper or the cast throws.
        /// </summary>
        public T FetchAsset<T>(string type, string id, out bool success)
        {
            var assetPack = AssetPackWithKey(type);
            if (assetPack == null)
            {
                success = false;
                return default;
            }

            if (assetPack.ContainsID(id))
            {
                success = true;
                return (T)assetPack.GetAsset(id);
            }

            success = false;
            return default;
        }

        /// <summary>
        /// Throws KeyNotFoundException for an unknown pack type or id, unlike the typed overload.
        /// </summary>
        public System.Object FetchAsset(string type, string id)
        {
            return _assetPacks[type].GetAsset(id);
        }

        /// <summary>
        /// Labels come from the "labels" array of the accessor's LabelsJson; the other packs use
        /// already downloaded assets.
        /// </summary>
        protected SimpleStimulusResponseAssetPack CreateLabelAssetPack(string packKey)
        {
            JsonArray labelArray = GetJsonArraySafe(_config.DataAccessor.LabelsJson, "labels");

            var config = new SimpleStimulusResponseAssetPackConfig
            {
                packKey = packKey,
                assetSelector = _config.AssetSelector
            };

            var assetPack = new SimpleStimulusResponseLabelAssetPack(config, labelArray, resourcesInfo);
            assetPack.Initialize();
            return assetPack;
        }

        protected SimpleStimulusResponseAssetPack CreateImageAssetPack(string packKey)
        {
            var config = new SimpleStimulusResponseAssetPackConfig
            {
                packKey = packKey,
                assetSelector = _config.AssetSelector
            };

            var assetPack = new SimpleStimulusResponseTextureAssetPack(config, _config.DataAccessor.DownloadedImages, resourcesInfo);
            assetPack.Initialize();
            return assetPack;
        }

        protected SimpleStimulusResponseAssetPack CreateAudioAssetPack(string packKey)
        {
            var config = new SimpleStimulusResponseAssetPackConfig
            {
                packKey = packKey,
                assetSelector = _config.AssetSelector
            };

            var assetPack = new SimpleStimulusResponseAudioClipAssetPack(config, _config.DataAccessor.DownloadedAudio, resourcesInfo);
            assetPack.Initialize();
            return assetPack;
        }

        private SimpleStimulusResponseAssetPack CreateVideoAssetPack(string packKey)
        {
            var config = new SimpleStimulusResponseAssetPackConfig
            {
                packKey = packKey,
                assetSelector = _config.AssetSelector
            };

            var assetPack = new SimpleStimulusResponseVideoAssetPack(config, _config.DataAccessor.DownloadedVideoPaths, resourcesInfo);
            assetPack.Initialize();
            return assetPack;
        }

        /// <summary>
        /// Logs an error and returns null when the key is absent, so callers get null instead of an
        /// exception.
        /// </summary>
        private JsonArray GetJsonArraySafe(JsonObject json, string arrayName)
        {
            if (json.ContainsKey(arrayName))
            {
                return (JsonArray)json[arrayName];
            }
            else
            {
                Debug.LogError("Could not find JsonArray in JsonObject."
                    + " Does not contain " + arrayName + ".");
                return null;
            }   
        }

        /// <summary>
        /// Returns null for an unknown key; the typed FetchAsset relies on this to report failure.
        /// </summary>
        public virtual SimpleStimulusResponseAssetPack AssetPackWithKey(string key)
        {
            if (!_assetPacks.ContainsKey(key))
            {
                return null;
            }
            return _assetPacks[key];
        }
    }
}
