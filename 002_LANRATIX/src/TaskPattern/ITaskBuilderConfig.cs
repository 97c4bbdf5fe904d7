/*
 * Empty marker type for a task builder's configuration.
 */
namespace TaskPattern
{
    public interface ITaskBuilderConfig
    {
    }
}
