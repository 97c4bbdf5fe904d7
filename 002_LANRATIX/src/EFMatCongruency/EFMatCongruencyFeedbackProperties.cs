using TaskPattern;

namespace EFMatCongruency
{
///<summary>
/// This class specifies the properties for EFMatCongruency specific trial feedback.
///</summary>
public class EFMatCongruencyFeedbackProperties : ITaskTrialFeedbackProperties
{
    /// <summary>
    /// EFMatCongruencyTask fills this with duration 0 and isPractice false. It never sets timedOut,
    /// which therefore stays false.
    /// </summary>
    public EFMatCongruencyTimingConfig timingConfig;
    public float duration;
    public bool isCorrect;
    public int selectedIndex;
    public bool isPractice;
    public bool timedOut;
}
}
