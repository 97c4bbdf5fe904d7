using SimpleStimulusResponse.Task.Timing;
using TaskPattern;

namespace SimpleStimulusResponse.Task.Feedback
{

/// <summary>
/// Data for how to configure feedback views after a trial
/// </summary>
public class SimpleStimulusResponseTaskFeedbackProperties : ITaskTrialFeedbackProperties
{
    public SimpleStimulusResponseTaskTimingConfig timingConfig;
    public bool timedOut;

    /// <summary>
    /// Chooses between CorrectMessage and IncorrectMessage when message feedback is shown.
    /// </summary>
    public bool isCorrect;

    public int selectedIndex;

    public bool isPractice;
}
}
