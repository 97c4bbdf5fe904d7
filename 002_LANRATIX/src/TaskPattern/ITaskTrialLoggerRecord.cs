/*
 * Empty marker type for a trial logger record.
 */
namespace TaskPattern
{
    public interface ITaskTrialLoggerRecord
    {
    }
}
