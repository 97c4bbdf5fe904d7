using TaskPattern;
using UnityEngine;

namespace EFMatComparison
{
    /// <summary>
    /// An implementation of a timing config the EMat Number Compare task
    /// </summary>
    public class EFMatComparisonTimingConfig : GeneralTaskTimingConfig
    {
        /// <summary>
        /// Values are in seconds. The responder's 3-second timeout does not read these values.
        /// </summary>
        public float highlightTime = 0.5f;
        public float feedbackTime = 1.5f;
        public float responseTime = 15f;
        public float trialTimeLimit = 15f;
    }
}
