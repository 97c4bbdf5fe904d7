/*
 * Trial type for this task, adding nothing to GeneralTaskTrial.
 */
using TaskPattern;

namespace SimpleStimulusResponse.Task.Trial
{
    public class SimpleStimulusResponseTaskTrial : GeneralTaskTrial
    {
    }
}
