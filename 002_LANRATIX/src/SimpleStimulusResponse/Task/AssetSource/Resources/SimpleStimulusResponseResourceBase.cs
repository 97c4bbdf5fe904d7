/*
 * Pairs a loaded asset object with its JSON resource info; both start as null.
 */
using LightJson;

namespace SimpleStimulusResponse.Task.AssetSource.Resources
{
    public class SimpleStimulusResponseResourceBase : ISimpleStimulusResponseResource
    {
        public object AssetObject { get; set; } = null;
        public JsonObject ResourceInfo { get; set; } = null;
    }
}
