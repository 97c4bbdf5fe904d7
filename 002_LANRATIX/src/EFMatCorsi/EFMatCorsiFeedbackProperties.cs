/*
 * Carries a feedback duration and whether the trial was correct.
 */
using TaskPattern;

namespace EFMatCorsi
{
    public class EFMatCorsiFeedbackProperties: ITaskTrialFeedbackProperties
    {
        public float duration;
        public bool isCorrect;
    }
}
