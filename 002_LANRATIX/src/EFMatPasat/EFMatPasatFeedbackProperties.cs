/*
 * Carries what the feedback for one answer needs: whether it was right, the correct and chosen
 * sums, the timing, and a flag to skip the feedback.
 */
using UnityEngine;
using TaskPattern;

namespace EFMatPasat {
    public class EFMatPasatFeedbackProperties : ITaskTrialFeedbackProperties {
        public EFMatPasatTimingConfig timingConfig;

        public float duration;
        public bool isCorrect;
        public int correctSum;
        public int selectedSum;
        public bool skipFeedback;
    }
}
