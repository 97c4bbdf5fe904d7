/*
 * Per-task timing settings: whether a trial may time out, its timeout time and a cue time.
 */
namespace TaskPattern
{
    public class GeneralTaskTimingConfig : ITaskTimingConfig
    {
        public bool canTrialTimeout = true;
        public float trialTimeoutTime;
        public float cueTime;
    }
}
