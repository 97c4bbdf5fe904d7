/*
 * An event whose payload is a list of strings, exposed through a getter-only Values property.
 */
using System.Collections.Generic;

namespace SimpleStimulusResponse.Task.Logging.Events
{
    public interface ISimpleStimulusResponseMultiStringEvent : ISimpleStimulusResponseEvent
    {
        List<string> Values { get; }
    }
}
