/*
 * Gives a stimulus-response resource's description as a JSON object.
 */
using LightJson;

namespace SimpleStimulusResponse.Task.AssetSource.Resources
{
    public interface ISimpleStimulusResponseResource
    {
        JsonObject ResourceInfo { get; }
    }
}
