/*
 * Carries one comparison trial's outcome from EFMatComparisonTask to the task view's feedback,
 * where progress moves the progress bar.
 */
using TaskPattern;
using UnityEngine;

namespace EFMatComparison
{
    public class EFMatComparisonFeedbackProperties : ITaskTrialFeedbackProperties
    {
        public EFMatComparisonTimingConfig timingConfig;
        public bool useSubmit;
        public float duration;
        public bool isCorrect;
        public int selectedIndex;
        public bool isPractice;
        public bool timedOut;
        public float progress;
    }
}
