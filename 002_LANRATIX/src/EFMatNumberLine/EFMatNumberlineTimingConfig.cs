using UnityEngine;
using TaskPattern;

namespace EFMatNumberLine
{
    /// <summary>
    /// Holds the NumberLine specific trial timings.
    /// </summary>
    public class EFMatNumberlineTimingConfig : GeneralTaskTimingConfig
    {
        /// <summary>
        /// These reach the stimulus, response and feedback through the task's TimingConfig.
        /// </summary>
        public float responseTime = 15.0f;
        public float highlightTime = 0.5f;
        public float markDisplayTime = 2.0f;
    }
}
