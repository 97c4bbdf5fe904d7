/*
 * Empty marker type for a task controller's configuration.
 */
namespace TaskPattern
{
    public interface ITaskControllerConfig
    {
    }
}
