using LightJson;
using UnityEngine;

namespace SimpleStimulusResponse.Task.Logging.Events
{
/// <summary>
/// Represents an SSRResponseData that only has a value to save.
/// </summary>
public class SimpleStimulusResponseValueEvent : ISimpleStimulusResponseValueEvent
{
    public JsonValue Value {get; private set;}
    
    public SimpleStimulusResponseValueEvent(JsonValue value)
    {
        // Any JSON value is accepted; feedback placeholders read it as a string.
        Value = value;
    }
}
}
