/*
 * Empty marker type for what a response outputs.
 */
namespace TaskPattern
{
    public interface ITaskResponseOutput
    {
    }
}
