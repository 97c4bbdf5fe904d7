namespace SimpleStimulusResponse.Task.Feedback.Config.Settings
{

/// <summary>
/// Settings for how the response items should feedback after the trial
/// </summary>
public class SimpleStimulusResponseResponseFeedbackSettings : SimpleStimulusResponseFeedbackViewSettingsBase
{
    /// <summary>
    /// False hides every response item; true changes nothing.
    /// </summary>
    public bool enableItem;
    public bool highlightCorrect;
}
}
