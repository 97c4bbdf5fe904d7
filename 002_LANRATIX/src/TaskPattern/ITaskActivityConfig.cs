/*
 * Empty marker type for an activity's configuration.
 */
namespace TaskPattern
{
    public interface ITaskActivityConfig
    {
    }
}
