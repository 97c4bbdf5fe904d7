using UnityEngine;

namespace TaskPattern
{
    /// <summary>
    /// Placeholder accumulator. Every input is dropped and Output always returns null, so callers
    /// must handle a null result.
    /// </summary>
    public class GeneralTaskAccumulator : ITaskAccumulator
    {
        public void AddTrialOutput(ITaskTrialOutput trialOutput)
        {}

        // ---  Add Results  ---
        public virtual void AddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
        {}

        // ---  Get Output  ---
        public virtual ITaskAccumulatorOutput Output()
        {
            return null;
        }
    }
}
