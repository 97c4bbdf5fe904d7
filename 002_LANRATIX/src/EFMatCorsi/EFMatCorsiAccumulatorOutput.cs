/*
 * Plain data holder for the totals that EFMatCorsiAccumulator writes after each trial.
 */
using TaskPattern;
using EFMat;

namespace EFMatCorsi
{
    public class EFMatCorsiAccumulatorOutput : EFMatAccumulatorOutput
    {
        public int totalTrials;
        public int totalHits;
        public int totalMisses;
        public int totalNoResponse;
        public int longestForwardSequenceLength;
        /// <summary>
        /// Starts at -1 so that the first trial's length, which is zero or more, exceeds it and
        /// resets correctCountAtLongestSeen.
        /// </summary>
        public int longestSequenceLengthSeen = -1;
        public int longestBackwardSequenceLength = -1;
        public int correctCountAtLongestSeen;
        public int imperfectTrials;
        public int CorrectResponsesCorrectSpot;
        public int CorrectResponsesWrongSpot;
        public int distractorHits;
        public int distractorMisses;
        public int distractorNoResponse;
    }
}
