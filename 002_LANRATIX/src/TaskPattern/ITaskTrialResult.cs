/*
 * Empty marker type for a trial's evaluated result.
 */
namespace TaskPattern
{
    public interface ITaskTrialResult
    {
    }
}
