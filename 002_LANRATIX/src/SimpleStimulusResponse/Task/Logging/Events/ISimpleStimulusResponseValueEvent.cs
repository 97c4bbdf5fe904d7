/*
 * An event that carries one LightJson JsonValue, so it can hold any JSON kind.
 */
using LightJson;

namespace SimpleStimulusResponse.Task.Logging.Events
{
    public interface ISimpleStimulusResponseValueEvent : ISimpleStimulusResponseEvent
    {
        JsonValue Value { get; }
    }
}
