/*
 * One scored trial as built by EvaluateTrial; accuracyAfterAnswer is the floored percent,
 * including this trial.
 */
using TaskPattern;

namespace EFMatCorsiDistractor
{
    public class EFMatCorsiDistractorTaskTrialResult : GeneralTaskTrialResult
    {
        public double presentationTime;

        public double responseTime;

        public bool timedOut;

        public double accuracyAfterAnswer;

        public double firstClickTime;
    }
}
