/*
 * Empty marker type for trial feedback properties.
 */
namespace TaskPattern
{
    public interface ITaskTrialFeedbackProperties
    {
    }
}
