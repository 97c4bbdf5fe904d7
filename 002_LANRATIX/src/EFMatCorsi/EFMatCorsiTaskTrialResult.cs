/*
 * Per-trial Corsi result filled in by EFMatCorsiTask.EvaluateTrial, then handed to the loggers and
 * the accumulator.
 */
using System.Collections.Generic;
using TaskPattern;

namespace EFMatCorsi
{
    public class EFMatCorsiTaskTrialResult : GeneralTaskTrialResult
    {
        public double presentationTime;
        /// <summary>
        /// Holds -1 when the trial timed out. Otherwise it holds the responder's response time.
        /// </summary>
        public double responseTime;
        public double responseStartTime;

        public bool perfectAnswer;

        public List<int> response;

        public int clearCount;

        public int tappedButtonCount;

        public int numberPerfect;

        public int numberImperfect;

        public List<(int index, int tappedIndex, bool correct, double touchTime, double displayTime)> actionLog;
    }
}
