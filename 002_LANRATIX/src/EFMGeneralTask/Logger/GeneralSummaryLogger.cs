/*
 * Hook classes: Finalize does nothing until overridden, and the record carries the accumulator's
 * output to it.
 */
using UnityEngine;

namespace EFMGeneralTask.Logger
{
    public class GeneralSummaryLogger : IGeneralSummaryLogger
    {
        public virtual void Finalize(IGeneralSummaryLoggerRecord summaryLoggerRecord)
        {
            
        }
    }

    public class GeneralSummaryLoggerRecord : IGeneralSummaryLoggerRecord
    {         
        public IGeneralTaskAccumulatorOutput accumulatorOutput;
    }
}
