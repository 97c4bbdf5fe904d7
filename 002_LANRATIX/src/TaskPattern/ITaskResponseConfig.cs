/*
 * Empty marker type for a response's configuration.
 */
namespace TaskPattern
{
    public interface ITaskResponseConfig
    {
    }
}
