/*
 * Empty marker type for a summary logger record.
 */
namespace TaskPattern
{
    public interface ITaskSummaryLoggerRecord
    {
    }
}
