using TaskPattern;

namespace EFMatCongruency
{
///<summary>
/// Configures the EFMatCongruency response view
///</summary>
public class EFMatCongruencyResponseViewConfig : ITaskViewConfig
{
    /// <summary>
    /// Filled from the task config's TimingConfig. It is null when that config is not an
    /// EFMatCongruencyTimingConfig.
    /// </summary>
    public EFMatCongruencyTimingConfig timingConfig;
}
}
