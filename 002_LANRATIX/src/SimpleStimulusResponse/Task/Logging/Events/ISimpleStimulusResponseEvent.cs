/*
 * Empty base interface that the time, value and multi-string event interfaces extend.
 */
namespace SimpleStimulusResponse.Task.Logging.Events
{
    public interface ISimpleStimulusResponseEvent
    {
    }
}
