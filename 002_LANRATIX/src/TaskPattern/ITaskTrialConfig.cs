/*
 * Empty marker type for a trial's configuration.
 */
namespace TaskPattern
{
    public interface ITaskTrialConfig
    {
    }
}
