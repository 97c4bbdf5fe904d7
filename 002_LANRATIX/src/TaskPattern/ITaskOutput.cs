/*
 * Empty marker type for a finished task's output.
 */
namespace TaskPattern
{
    public interface ITaskOutput
    {
    }
}
