/*
 * Empty marker type for a task's dataset.
 */
namespace TaskPattern
{
    public interface ITaskDataset
    {
    }
}
