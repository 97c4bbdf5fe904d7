using LightJson;

namespace SimpleStimulusResponse.Task.Logging.Events
{

/// <summary>
/// Represents an SSRResponseData that has a time value. Useful for logging a time,
/// and then being able to use reactionTime instructions to evaluate a time later.
/// </summary>
public class SimpleStimulusResponseTimeEvent : ISimpleStimulusResponseTimeEvent, ISimpleStimulusResponseValueEvent
{
    /// <summary>
    /// Treated as milliseconds by reaction-time instructions.
    /// </summary>
    public double Time { get; private set; }
    
    public SimpleStimulusResponseTimeEvent(double time)
    {
        Time = time;
    }

    /// <summary>
    /// Exposes Time as a JSON number so the event can also be read as a value event.
    /// </summary>
    public JsonValue Value
    {
        get{return Time;}
    }
}
}
