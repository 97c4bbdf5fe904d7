/*
 * Holds the feedback config, feedback view elements and event logger that feedback applicators
 * share. Each subclass implements ApplyFeedbackConfig to apply its own part of the config after a
 * trial, using the properties passed in on each call.
 */
using SimpleStimulusResponse.Task.Feedback.View;
using SimpleStimulusResponse.Task.Logging.Events;

namespace SimpleStimulusResponse.Task.Feedback.Config.Applicator
{

/// <summary>
/// Abstract for applying feedback configurations to a given feedback configuration.
/// </summary>
public abstract class SimpleStimulusResponseFeedbackApplicatorBase
{
    protected SimpleStimulusResponseTaskFeedbackConfig config;
    protected SimpleStimulusResponseTaskFeedbackViewElements feedbackElements;
    protected SimpleStimulusResponseEventLogger trialEventLogger;

    public SimpleStimulusResponseFeedbackApplicatorBase(
        SimpleStimulusResponseTaskFeedbackConfig config, 
        SimpleStimulusResponseTaskFeedbackViewElements feedbackElements,
        SimpleStimulusResponseEventLogger trialEventLogger)
    {
        this.config = config;
        this.feedbackElements = feedbackElements;
        this.trialEventLogger = trialEventLogger;
    }

    /// <summary>
    /// Receives per-trial values such as correctness, while the fields set in the constructor stay
    /// fixed across trials.
    /// </summary>
    public abstract void ApplyFeedbackConfig(SimpleStimulusResponseTaskFeedbackProperties props);
}
}
