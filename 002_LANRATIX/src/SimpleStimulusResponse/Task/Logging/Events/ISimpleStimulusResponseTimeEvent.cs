/*
 * An event that carries a single double through a getter-only Time property.
 */
namespace SimpleStimulusResponse.Task.Logging.Events
{
    public interface ISimpleStimulusResponseTimeEvent : ISimpleStimulusResponseEvent
    {
        double Time { get; }
    }
}
