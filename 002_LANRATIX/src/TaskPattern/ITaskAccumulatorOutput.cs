/*
 * Empty marker type for whatever a task accumulator outputs.
 */
namespace TaskPattern
{
    public interface ITaskAccumulatorOutput
    {
    }
}
