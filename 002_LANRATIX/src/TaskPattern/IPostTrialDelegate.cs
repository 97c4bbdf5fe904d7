/*
 * Callback contract called with the task after a trial finishes.
 */
namespace TaskPattern
{
    public interface IPostTrialDelegate
    {
        void TrialDidFinish(ITask task);
    }
}
