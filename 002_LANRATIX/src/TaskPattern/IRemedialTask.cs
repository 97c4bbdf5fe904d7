/*
 * Empty marker interface tagging a task as a remedial task.
 */
namespace TaskPattern
{
    public interface IRemedialTask
    {
    }
}
