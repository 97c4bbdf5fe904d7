/*
 * Empty marker type for a stimulus's configuration.
 */
namespace TaskPattern
{
    public interface ITaskStimulusConfig
    {
    }
}
