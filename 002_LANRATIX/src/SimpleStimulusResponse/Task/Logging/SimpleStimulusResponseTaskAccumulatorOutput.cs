/*
 * Outcome counters filled by the accumulator, which keeps totalTrials equal to the sum of the
 * other three.
 */
using TaskPattern;

namespace SimpleStimulusResponse.Task.Logging
{
    public class SimpleStimulusResponseTaskAccumulatorOutput : ITaskAccumulatorOutput
    {
        public int totalCorrect;
        public int totalIncorrect;
        public int totalNoResponse;
        public int totalTrials;
    }
}
