/*
 * Builds the next trial from the task, current trial and algorithm value.
 */
using TaskPattern;

namespace TaskPattern
{
    public interface IGeneralTaskTrialBuilderDelegate
    {
        ITaskTrial BuildNextTrial(ITask task, ITaskTrial currentTrial, ITaskAlgorithmValue algorithmValue);
    }
}
