namespace SimpleStimulusResponse.Task.Feedback.Config.Settings
{

/// <summary>
/// Plain Feedback View settings
/// </summary>
public abstract class SimpleStimulusResponseFeedbackViewSettingsBase {}
}
