/*
 * Contract for a task that can be resumed with one ResumeTask call.
 */
namespace TaskPattern
{
    public interface IResumableTask
    {
        void ResumeTask();
    }
}
