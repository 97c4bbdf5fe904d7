/*
 * Empty marker interface tagging a task as a practice task.
 */
namespace TaskPattern
{
    public interface IPracticeTask
    {
    }
}
