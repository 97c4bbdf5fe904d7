using TaskPattern;

namespace EFMatCongruency
{
///<summary>
/// Contains configuration for the EFMatCongruency stimlulus view.
///</summary>
public class EFMatCongruencyStimulusViewConfig : ITaskViewConfig
{
    public EFMatCongruencyTimingConfig timingConfig;
    /// <summary>
    /// Overwritten per trial by EFMatCongruencyTask.NextStimulusViewConfig with the task config's
    /// cueTime.
    /// </summary>
    public float cueTime = 0.5f;
}
}
