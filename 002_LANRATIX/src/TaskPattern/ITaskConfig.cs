/*
 * Empty marker type for a task's configuration.
 */
namespace TaskPattern
{
    public interface ITaskConfig
    {
    }
}
