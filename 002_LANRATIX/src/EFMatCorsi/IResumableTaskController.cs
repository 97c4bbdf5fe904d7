/*
 * A task controller that can be resumed by calling ResumeTask.
 */
namespace EFMatCorsi
{
    public interface IResumableTaskController
    {
        void ResumeTask();
    }
}
