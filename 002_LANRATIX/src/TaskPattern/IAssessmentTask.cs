/*
 * Empty marker interface tagging a task as an assessment task.
 */
namespace TaskPattern
{
    public interface IAssessmentTask
    {
    }
}
