/*
 * A trial's outcome, also usable as an algorithm result: whether it was correct and whether it
 * timed out.
 */
namespace TaskPattern
{
    public class GeneralTaskTrialResult : ITaskTrialResult, ITaskAlgorithmResult
    {
        public bool isCorrect;
        public bool timedOut;
    }
}
