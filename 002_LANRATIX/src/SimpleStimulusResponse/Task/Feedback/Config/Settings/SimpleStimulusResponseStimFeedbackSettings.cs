namespace SimpleStimulusResponse.Task.Feedback.Config.Settings
{

/// <summary>
/// Settings for how the label whos stims must feedback after the trial
/// </summary>
public class SimpleStimulusResponseStimFeedbackSettings : SimpleStimulusResponseFeedbackViewSettingsBase
{
    public bool enableAudio;
    public bool enableVideo;
    public bool enableImage;
    /// <summary>
    /// Each flag enables or disables one stim component.
    /// </summary>
    public bool enableLabel;
}
}
