/*
 * Holds the two texts the stim applicator chooses between according to trial correctness. Either
 * text may contain bracketed event-log placeholders.
 */
namespace SimpleStimulusResponse.Task.Feedback.Resource
{

/// <summary>
/// Message feedback data, used for the MessageFeedbackApplicator
/// </summary>
public class SimpleStimulusResponseMessageFeedbackResource : ISimpleStimulusResponseFeedbackResource
{
    public string CorrectMessage { get; private set; }
    public string IncorrectMessage { get; private set; }


    public SimpleStimulusResponseMessageFeedbackResource(string correctMessage, string incorrectMessage)
    {
        CorrectMessage = correctMessage;
        IncorrectMessage = incorrectMessage;
    }


}
}
