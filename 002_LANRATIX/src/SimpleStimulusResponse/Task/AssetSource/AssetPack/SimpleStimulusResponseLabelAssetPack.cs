/*
 * Builds label entries from a JSON array of objects with "id" and "label" text, pairing each with
 * the first resource info object whose "id" matches.
 */
using LightJson;
using SimpleStimulusResponse.Task.AssetSource.Resources;
using System.Linq;

namespace SimpleStimulusResponse.Task.AssetSource.AssetPack
{
    public class SimpleStimulusResponseLabelAssetPack : SimpleStimulusResponseAssetPack
    {
        private readonly JsonArray labelArray;
        private readonly JsonArray resourcesInfo;

        public SimpleStimulusResponseLabelAssetPack(
            SimpleStimulusResponseAssetPackConfig config, 
            JsonArray labelArray, JsonArray resourcesInfo) 
            : base(config)
        {
            this.labelArray = labelArray;
            this.resourcesInfo = resourcesInfo;
        }

        protected override SimpleStimulusResponseAssetPack CreateEntries()
        {
            foreach(JsonValue jsonValue in labelArray)
            {
                JsonObject labelJson = (JsonObject)jsonValue;
                string labelId = (string)labelJson.Get("id", "");
                string labelText = (string)labelJson.Get("label", "");
                // A missing id or label is only logged; the entry is still added, under an empty
                // id or with empty text.
                if(labelId == "" || labelText == "")
                {
                    UnityEngine.Debug.LogError("id or label not found for label object");
                }
                // FirstOrDefault returns null when no resource entry has this id, so ResourceInfo
                // can end up null.
                JsonObject threatResourceInfo = (JsonObject)resourcesInfo.FirstOrDefault(
                    resource => ((JsonObject)resource).Get("id", "") == labelId);
                AddEntry(labelId, new SimpleStimulusResponseLabelResource
                {
                    AssetObject = labelText,
                    ResourceInfo = threatResourceInfo
                });
            }
            return this;
        }
    }
}
