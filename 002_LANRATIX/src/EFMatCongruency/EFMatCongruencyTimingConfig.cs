using TaskPattern;

namespace EFMatCongruency
{
///<summary>
/// Contains timing configuration variables necessary for the EFMatCongruency task.
///</summary>
public class EFMatCongruencyTimingConfig : GeneralTaskTimingConfig
{
    public float responseTime = 15;
    public float feedbackTime = 1.5f;
    /// <summary>
    /// Read by EFMatCongruencyTask.DoPretrial as the wait before each trial. The task uses the same
    /// 0.5 seconds when no timing config is available.
    /// </summary>
    public float itiTime = 0.5f;
    public float stimDisplayTime = 0.5f;
}
}
