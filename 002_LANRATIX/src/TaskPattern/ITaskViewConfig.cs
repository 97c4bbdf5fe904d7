/*
 * Empty marker type for a view's configuration.
 */
namespace TaskPattern
{
    public interface ITaskViewConfig
    {
    }
}
