/*
 * Holds the Stroop task's results, filled by EFMatStroopAccumulator. DoAddResults adds to the int
 * counters once per trial, while the float accuracy and double average fields keep their defaults
 * until the accumulator's Output computes them. The summary logger then writes each field under
 * its own key.
 */
using TaskPattern;
using UnityEngine;
using EFMat;

namespace EFMatStroop
{
    public class EFMatStroopAccumulatorOutput : EFMat.EFMatAccumulatorOutput
    {
        /// <summary>
        /// Each trial adds to totalTrials and to exactly one of totalCorrect, totalIncorrect and
        /// totalNoResponse, so those three always sum to it.
        /// </summary>
        public int totalTrials;
        public int totalCorrect;
        public int totalIncorrect;
        public int totalNoResponse;
        /// <summary>
        /// Accuracy fields hold a fraction from 0 to 1: hits over all trials of their group.
        /// </summary>
        public float totalHitAccuracy;
        public double totalHitAverageReactionTime;
        public int totalCongruentHits;
        public int totalCongruentMisses;
        public int totalCongruentNoResponses;
        public float totalCongruentHitAccuracy;
        public double totalCongruentHitAverageReactionTime;
        public int totalIncongruentHits;
        public int totalIncongruentMisses;
        public int totalIncongruentNoResponses;
        public float totalIncongruentHitAccuracy;
        public double totalIncongruentHitAverageReactionTime;
        public int totalNeutralHits;
        public int totalNeutralMisses;
        public int totalNeutralNoResponses;
        public float totalNeutralHitAccuracy;
        public double totalNeutralHitAverageReactionTime;
        public int totalSwitchHits;
        public int totalSwitchMisses;
        public int totalSwitchNoResponses;
        public float totalSwitchHitAccuracy;
        public double totalSwitchHitAverageReactionTime;
        public int totalNonSwitchHits;
        public int totalNonSwitchMisses;
        public int totalNonSwitchNoResponses;
        public float totalNonSwitchHitAccuracy;
        public double totalNonSwitchHitAverageReactionTime;
    }
}
