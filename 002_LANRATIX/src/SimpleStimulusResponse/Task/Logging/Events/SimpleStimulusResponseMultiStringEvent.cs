using System.Collections.Generic;

namespace SimpleStimulusResponse.Task.Logging.Events
{

/// <summary>
/// Represents an SSRResponseData that has a list of string values.
/// </summary>
public class SimpleStimulusResponseMultiStringEvent : ISimpleStimulusResponseMultiStringEvent
{
    public List<string> Values { get; private set; }
    
    public SimpleStimulusResponseMultiStringEvent(List<string> values)
    {
        // Keeps the given list itself, so later changes to that list show in the event.
        Values = values;
    }
}
}
