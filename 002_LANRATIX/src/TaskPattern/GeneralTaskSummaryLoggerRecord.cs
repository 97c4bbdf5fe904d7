/*
 * Summary record holding a single accumulator output.
 */
namespace TaskPattern
{
    public class GeneralTaskSummaryLoggerRecord : ITaskSummaryLoggerRecord
    {
        public ITaskAccumulatorOutput accumulatorOutput;
    }
}
