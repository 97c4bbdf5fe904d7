/*
 * Empty marker type for timing settings.
 */
namespace TaskPattern
{
    public interface ITaskTimingConfig
    {
    }
}
