/*
 * Empty marker interface for stimulus builders.
 */
namespace TaskPattern
{
    public interface ITaskStimulusBuilder
    {
    }
}
