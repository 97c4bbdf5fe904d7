/*
 * Empty marker interface tagging a task as an abortable practice task.
 */
namespace TaskPattern
{
    public interface IAbortablePracticeTask
    {
    }
}
