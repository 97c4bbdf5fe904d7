/*
 * Tallies fluency trial results into an EFMatFluencyAccumulatorOutput and keeps the median
 * reaction time of correct answers. AddResults makes sure an output object exists, then
 * DoAddResults updates the counts and recomputes the median from the stored correct reaction
 * times. Output returns that same object, so callers see running totals after each trial.
 */
using System;
using System.Collections.Generic;
using EFMat;
using TaskPattern;
using UnityEngine;

namespace EFMatFluency
{
    public class EFMatFluencyAccumulator : EFMatAccumulator
    {
        /// <summary>
        /// Holds the reaction time of every result whose isCorrect is set, whether or not it timed
        /// out. The median is recomputed from this list after each trial.
        /// </summary>
        List<double> correctReactionTimes = new List<double>();
        private EFMatFluencyItemConfigurator _trialData;
        private EFMatFluencyAccumulatorOutput _output => AccumulatorOutput as EFMatFluencyAccumulatorOutput;

        public override void AddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
        {
            if (AccumulatorOutput == null)
            {
                // The output is created here on first use so DoAddResults, which writes through
                // _output, has an object to increment.
                AccumulatorOutput = CreateOutputObject();
            }

            DoAddResults(taskTrialResult, trialOutput);
        }

        protected override void DoAddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
        {
            EFMatFluencyTaskTrialResult rslt = taskTrialResult as EFMatFluencyTaskTrialResult;
            if (correctReactionTimes == null)
            {
                correctReactionTimes = new List<double>();
            }

            if (rslt.isCorrect)
            {
                correctReactionTimes.Add(rslt.reactionTime);
            }

            // Each trial lands in exactly one of the three buckets below: timed out, else correct
            // or incorrect. So totalCorrect + totalIncorrect + totalNoResponse equals totalTrials.
            _output.totalTrials++;
            _output.totalCorrect += rslt.isCorrect && !rslt.timedOut ? 1 : 0;
            _output.totalIncorrect += !rslt.isCorrect && !rslt.timedOut ? 1 : 0;
            _output.totalNoResponse += rslt.timedOut ? 1 : 0;
            _output.medianCorrectReactionTime = GetMedianCorrectReactionTime();
        }

        protected override EFMatAccumulatorOutput CreateOutputObject()
        {
            return new EFMatFluencyAccumulatorOutput();
        }

        public override ITaskAccumulatorOutput Output()
        {
            return _output;
        }

        public void SetTrialData(EFMatFluencyItemConfigurator trialData)
        {
            _trialData = trialData;
        }

        /// <summary>
        /// Returns 0 while no correct times exist. Otherwise it sorts a copy of the list. For
        /// example, [300, 100, 400, 200] sorts to [100, 200, 300, 400]; the length 4 is even, so
        /// the result is (200 + 300) / 2 = 250. With three values the index is (3 + 1) / 2 - 1 = 1,
        /// the middle one.
        /// </summary>
        private double GetMedianCorrectReactionTime()
        {
            double median = 0;
            
            if (correctReactionTimes == null)
            {
                return median;
            }
            if (correctReactionTimes.Count==0)
            {
                return median;
            }
            double[] numArray = correctReactionTimes.ToArray();
            Array.Sort(numArray);
            int length = numArray.Length;
            if (length % 2 != 0)
                median = (double) numArray[(length + 1) / 2 - 1];
            else
                median = (numArray[length / 2 - 1] + numArray[length / 2]) / 2.0;

            return median;
        }
    }
}
