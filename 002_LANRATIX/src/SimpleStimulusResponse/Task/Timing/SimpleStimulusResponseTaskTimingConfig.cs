/*
 * Extends the general timing settings with a timeout switch and separate practice and assessment
 * feedback durations.
 */
using System;
using TaskPattern;

namespace SimpleStimulusResponse.Task.Timing
{
    [Serializable]
    public class SimpleStimulusResponseTaskTimingConfig : GeneralTaskTimingConfig
    {
        public bool canTrialTimeout;

        public float practiceFeedbackTime;

        public float assessmentFeedbackTime;
    }
}
