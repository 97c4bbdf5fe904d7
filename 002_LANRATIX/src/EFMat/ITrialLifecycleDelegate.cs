/*
 * Two callbacks around a trial: TrialWillRun before it runs, TrialDidRun after.
 */
using TaskPattern;

namespace EFMat
{
    public interface ITrialLifecycleDelegate
    {
        void TrialWillRun(ITaskTrial trial);

        void TrialDidRun(ITaskTrial trial);
    }
}
