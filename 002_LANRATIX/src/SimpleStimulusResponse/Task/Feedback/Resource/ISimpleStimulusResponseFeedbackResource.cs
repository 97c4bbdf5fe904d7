/*
 * Empty marker interface for feedback resources of the simple stimulus response task.
 */
namespace SimpleStimulusResponse.Task.Feedback.Resource
{
    public interface ISimpleStimulusResponseFeedbackResource
    {
    }
}
