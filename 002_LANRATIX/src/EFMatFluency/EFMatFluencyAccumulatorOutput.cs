/*
 * Running counts and the median correct reaction time, filled by EFMatFluencyAccumulator and read
 * by EFMatFluencySummaryLogger.
 */
using EFMat;
using TaskPattern;

namespace EFMatFluency
{
    public class EFMatFluencyAccumulatorOutput : EFMatAccumulatorOutput

    {
        public int totalTrials;
        public int totalCorrect;
        public int totalIncorrect;
        public int totalNoResponse;
        public double medianCorrectReactionTime;
    }
}
