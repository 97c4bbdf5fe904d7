using TaskPattern;

namespace EFMatNumberLine
{
    /// <summary>
    /// A timed-out trial stores -1 in the difference, error and response time fields, and isCorrect
    /// is false.
    /// </summary>
    public class EFMatNumberLineTaskTrialResult : GeneralTaskTrialResult
    {
        //Log Information
        public float targetPercent; // stim value from dataset
        public float targetValue; // percent * 1000 or percent (used to scale to numberline)
        public float selectedPercent; // processed selection (taken by percent operation, divided by numberLineMax * 100)
        public float stimAndAnswerDifference; // subtracts finalAnswer by percent param
        /// <summary>
        /// Error as a percentage of the line length.
        /// </summary>
        public float percentageAbsoluteError;
        public double firstClick; // -1 when no answer
        public double presentationTime;
        public double responseTime; //-1 when timed out
        public float firstAnswer; //-1 when no answer
        public float finalAnswer; //-1 when no answer
        public bool perfectAnswer;
        public bool timeOut;

    }
}
