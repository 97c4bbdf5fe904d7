/*
 * Implements a fixed-step staircase: runs of consecutive correct or incorrect results move an
 * integer difficulty up or down by configured step sizes within a range. Initialize must be called
 * first to order the bounds, clamp the start, and reset the counters, reversal statistics and time
 * constraint. SubmitTrialResult then counts each result, applies any step and records reversals.
 * It decides in line whether to go on, using the same time-constraint and termination-rule pattern
 * as the weighted algorithms.
 */
using Algorithm.AlgorithmTimeConstraints;
using RALNOFEN.Mathematics;
using RALNOFEN.Parameters;
using System;
using System.Linq;
using UnityEngine;

namespace Algorithm.AdaptiveDifficultyAlgorithm
{
    [PropertyChoiceTitle("Classic Staircase")]
    public class SimpleStaircaseDifficultyAlgorithm : AdaptiveDifficultyAlgorithmBase
	{
		private int minimumDifficulty;
		private int maximumDifficulty;
		private int difficulty;

		/// <summary>
		/// Consecutive counters: a Correct clears numErrors, an Incorrect clears numHits, and both
		/// clear after any step.
		/// </summary>
		private int numHits;
		private int numErrors;

		private int totalTrials;
		private StatsAccumulator reversalStats;
		private int lastStep;
		private bool isDone;
		private bool endAtMinimumTime;

		#region parameters
		[DisplayInputField("StartingDifficulty")]
		public int StartingDifficulty { get; set; }
		[DisplayInputField("MinimumDifficulty")]
		public int MinimumDifficulty { get; set; }
		[DisplayInputField("MaximumDifficulty")]
		public int MaximumDifficulty { get; set; }
		[DisplayInputField("NumHitsToProgress")]
		public int NumHitsToProgress { get; set; }
		[DisplayInputField("NumErrorsToRegress")]
		public int NumErrorsToRegress { get; set; }
		[DisplayInputField("ProgressionStepSize")]
		public int ProgressionStepSize { get; set; }
		[DisplayInputField("RegressionStepSize")]
		public int RegressionStepSize { get; set; }

		[AppendSelection(
			typeof(SimpleStaircase.ReversalCountTermination),
			typeof(SimpleStaircase.TrialCountTermination),
			typeof(SimpleStaircase.NoTermination))]
		public SimpleStaircase.ITerminationRule TerminationRule { get; set; }

		[AppendSelection(
			typeof(AlgorithmNoTimeConstraint),
			typeof(AlgorithmMinTimeConstraint),
			typeof(AlgorithmMaxTimeConstraint),
			typeof(AlgorithmMinMaxTimeConstraint))]
		public IAlgorithimTimeConstraints TimeConstraint { get; set; }
		#endregion

		#region interface overrides
		public override int Difficulty => difficulty;

		public override double Threshold
		{
			get
			{
				if(reversalStats.Count > 0)
				{
					return reversalStats.Mean;
				}
				else
				{
					return difficulty;
				}
			}
		}

		public override bool IsDone => isDone;

		public override void Initialize()
        {
            minimumDifficulty = Math.Min(MinimumDifficulty, MaximumDifficulty);
            maximumDifficulty = Math.Max(MinimumDifficulty, MaximumDifficulty);

            difficulty = Math.Clamp(StartingDifficulty, minimumDifficulty, maximumDifficulty);

            numHits = 0;
            numErrors = 0;

            totalTrials = 0;
            reversalStats = new StatsAccumulator();
            lastStep = 0;
            isDone = false;
            endAtMinimumTime = false;
			TimeConstraint.Initialize();
		}

        public override bool SubmitTrialResult(IAdaptiveDifficultyAlgorithm.TrialResult result)
        {
            if (isDone)
            {
                return false;
            }

            totalTrials++;

            // With NumHitsToProgress 3 and ProgressionStepSize 2, three Correct results without an
            // Incorrect between them give a step of +2; Neutral results touch neither counter.
            int step = 0;
            if (result == IAdaptiveDifficultyAlgorithm.TrialResult.Correct)
            {
                numErrors = 0;
                numHits++;
                if (numHits >= NumHitsToProgress)
                {
                    step = ProgressionStepSize;
                }
            }
            else if (result == IAdaptiveDifficultyAlgorithm.TrialResult.Incorrect)
            {
                numHits = 0;
                numErrors++;
                if (numErrors >= NumErrorsToRegress)
                {
                    step = -RegressionStepSize;
                }
            }

            if (step != 0)
            {
                bool reversed = false;
                int oldDifficulty = difficulty;

                if (lastStep != 0 && (step > 0 != lastStep > 0))
                {
                    reversed = true; // reversal detection
                }

                // Downward steps taken before the first upward step are not recorded, so the first
                // reversal can only be a down step after an up step. For example, two misses step
                // down and lastStep stays 0. Hits then step up with no reversal and set lastStep,
                // and the next step down is a reversal.
                if (lastStep != 0 || step > 0)
                {
                    lastStep = step;
                }

                // Clamping keeps the difficulty in range, so at a bound the step leaves the
                // difficulty unchanged but still clears both counters.
                int newDifficulty = Math.Clamp(difficulty + step, minimumDifficulty, maximumDifficulty);

                if(newDifficulty >= minimumDifficulty && newDifficulty <= maximumDifficulty)
                {
					difficulty = newDifficulty;
					numHits = 0;
					numErrors = 0;
				}
                else
                {
					reversed = true;
				}
				
				// The reversal statistics store the difficulty from before the step, and their
				// mean becomes Threshold.
				if (reversed)
                {
                    reversalStats.Append(oldDifficulty);
                }
            }

            // termination
            bool canEnd = TimeConstraint.CanEnd;
            // MustEnd, or CanEnd after an earlier termination request, ends the run and returns
            // false.
            if ( (canEnd && endAtMinimumTime) || TimeConstraint.MustEnd)
            {
                isDone = true;
                return false;
            }
            else if (TerminationRule.IsDone(totalTrials, reversalStats.Count))
            {
                // A termination rule met before the minimum time is only remembered in
                // endAtMinimumTime; trials continue until CanEnd lets the first branch finish.
                if (!canEnd)
                {
                    endAtMinimumTime = true;
                    return true;
                }
                isDone = true;
                return false;
            }

            return true;
        }
		#endregion
	}
}
