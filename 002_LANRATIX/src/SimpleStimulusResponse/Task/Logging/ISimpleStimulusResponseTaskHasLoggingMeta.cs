/*
 * Lets a task expose its SimpleStimulusResponseTaskLoggingMeta through a getter-only property.
 */
namespace SimpleStimulusResponse.Task.Logging
{
    public interface ISimpleStimulusResponseTaskHasLoggingMeta
    {
        SimpleStimulusResponseTaskLoggingMeta LoggingMeta { get; }
    }
}
