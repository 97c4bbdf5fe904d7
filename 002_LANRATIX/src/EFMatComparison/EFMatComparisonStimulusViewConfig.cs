/*
 * Per-trial stimulus settings; the task fills trialTimeoutTime from its own config.
 */
using UnityEngine;
using TaskPattern;

namespace EFMatComparison
{
    public class EFMatComparisonStimulusViewConfig : ITaskViewConfig
    {
        public EFMatComparisonTimingConfig timingConfig;
        public float trialTimeoutTime = 0.5f;
    }
}
