/*
 * Collects trial outputs and results, then yields an accumulated output through Output.
 */
namespace TaskPattern
{
    public interface ITaskAccumulator
    {
        void AddTrialOutput(ITaskTrialOutput trialOutput);

        void AddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput);

        ITaskAccumulatorOutput Output();
    }
}
