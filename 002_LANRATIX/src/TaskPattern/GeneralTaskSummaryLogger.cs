/*
 * Summary logger whose two Finalize overloads do nothing; only the accumulator-output overload is
 * virtual.
 */
using UnityEngine;

namespace TaskPattern
{
    public class GeneralTaskSummaryLogger : ITaskSummaryLogger
    {
        // ---  ITaskSummaryLogger  ---
        // ---  Finalize  ---

        public void Finalize(ITaskSummaryLoggerRecord summaryLoggerRecord)
        {}
        
        public virtual void Finalize(ITaskAccumulatorOutput accumulatorOutput)
        {}
    }
}
