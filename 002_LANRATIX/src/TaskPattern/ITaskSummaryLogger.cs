/*
 * Finalizes a summary log from one summary logger record.
 */
namespace TaskPattern
{
    public interface ITaskSummaryLogger
    {
        void Finalize(ITaskSummaryLoggerRecord summaryLoggerRecord);
    }
}
