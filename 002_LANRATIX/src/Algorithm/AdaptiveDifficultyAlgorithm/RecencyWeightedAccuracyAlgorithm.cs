/*
 * Adapts an integer difficulty using one recency-weighted accuracy score that is shared by all
 * levels and reset on each level change. Initialize must run first: it orders the range, clamps
 * the start, and scales the cutoffs and seed scores by N = 1/(1 - beta). SubmitTrialResult folds
 * each non-neutral result into the score and steps down below the lower cutoff or up above the
 * upper one. It logs direction changes and out-of-range steps as reversals, then asks
 * ShouldContinue, which weighs TerminationRule against TimeConstraint.
 */
using Algorithm.AlgorithmTimeConstraints;
using RALNOFEN.Mathematics;
using RALNOFEN.Parameters;
using System;
using System.Linq;
using UnityEngine;

namespace Algorithm.AdaptiveDifficultyAlgorithm
{
    [PropertyChoiceTitle("Recency Weighted Accuracy")]
	public class RecencyWeightedAccuracyAlgorithm : AdaptiveDifficultyAlgorithmBase
	{
		/// <summary>
		/// Running score on the 0..N scale: a long run of hits approaches N, and a long run of
		/// misses approaches 0.
		/// </summary>
		private double currentAccuracy;

		private double minAccuracyCutoff;
		private double maxAccuracyCutoff;

		private double beta;

		private double N;
		private double startingAccuracy;
		private double fallbackAccuracy;

		private int minimumDifficulty;
		private int maximumDifficulty;
		private int difficulty;

		private int totalTrials;
		private StatsAccumulator reversalStats;
		private int lastStep;
		private bool isDone;

		#region parameters
		[DisplayInputField("StartingDifficulty")]
		public int StartingDifficulty { get; set; }
		[DisplayInputField("MinimumDifficulty")]
		public int MinimumDifficulty { get; set; }
		[DisplayInputField("MaximumDifficulty")]
		public int MaximumDifficulty { get; set; }
		[DisplayInputField("MinAccuracyCutoff")]
		public double MinAccuracyCutoff { get; set; }
		[DisplayInputField("MaxAccuracyCutoff")]
		public double MaxAccuracyCutoff { get; set; }
		[DisplayInputField("StartingRatio")]
		public double StartingRatio { get; set; }
		[DisplayInputField("FallbackRatio")]
		public double FallbackRatio { get; set; }
		[DisplayInputField("Beta")]
		public double Beta { get; set; }
		
		[AppendSelection(
			typeof(RecencyWeightedAlgorithm.ReversalCountTermination),
			typeof(RecencyWeightedAlgorithm.TrialCountTermination),
			typeof(RecencyWeightedAlgorithm.NoTermination))]
		public RecencyWeightedAlgorithm.ITerminationRule TerminationRule { get; set; }

		[AppendSelection(
			typeof(AlgorithmNoTimeConstraint),
			typeof(AlgorithmMinTimeConstraint),
			typeof(AlgorithmMaxTimeConstraint),
			typeof(AlgorithmMinMaxTimeConstraint))]
		public IAlgorithimTimeConstraints TimeConstraint { get; set; }

		/// <summary>
		/// Set when the termination rule is met before TimeConstraint allows ending; the first
		/// check after CanEnd turns true then finishes the run.
		/// </summary>
		bool endAtMinimumTime;
		#endregion

		public double Progress
		{
			get
			{
				double num = currentAccuracy - minAccuracyCutoff;
				double denom = maxAccuracyCutoff - minAccuracyCutoff;

				return Math.Clamp(num / denom, 0, 1);
			}
		}

		#region interface overrides
		public override int Difficulty => difficulty;
		public override bool IsDone => isDone;

		public override double Threshold
		{
			get
			{
				if (reversalStats.Count > 0)
				{
					return reversalStats.Mean;
				}
				else
				{
					return difficulty;
				}
			}
		}

		public override void Initialize()
		{
			minimumDifficulty = Math.Min(MinimumDifficulty, MaximumDifficulty);
			maximumDifficulty = Math.Max(MinimumDifficulty, MaximumDifficulty);

			difficulty = Math.Clamp(StartingDifficulty, minimumDifficulty, maximumDifficulty);

			totalTrials = 0;
			reversalStats = new StatsAccumulator();
			lastStep = 0;
			isDone = false;
			endAtMinimumTime = false;
			TimeConstraint.Initialize();

			beta = Beta;
			// Beta 0.9 gives N = 10, turning cutoffs of 0.6 and 0.8 into 6 and 8.
			N = 1 / (1 - beta);

			startingAccuracy = N * (GeneralMath.Lerp(MinAccuracyCutoff, MaxAccuracyCutoff, StartingRatio));
			fallbackAccuracy = N * (GeneralMath.Lerp(MinAccuracyCutoff, MaxAccuracyCutoff, FallbackRatio));
			minAccuracyCutoff = N * MinAccuracyCutoff;
			maxAccuracyCutoff = N * MaxAccuracyCutoff;

			currentAccuracy = startingAccuracy;
		}

		public override bool SubmitTrialResult(IAdaptiveDifficultyAlgorithm.TrialResult result)
		{
			if (isDone)
			{
				return false;
			}

			totalTrials++;

			if (result != IAdaptiveDifficultyAlgorithm.TrialResult.Neutral)
			{
				double hit = result == IAdaptiveDifficultyAlgorithm.TrialResult.Correct ? 1 : 0;
				int step = UpdateAccuracy(hit);

				if (step != 0)
				{
					bool reversed = false;
					int oldDifficulty = difficulty;

					if (lastStep != 0 && (step > 0 != lastStep > 0))
					{
						reversed = true;
					}

					lastStep = step;

					int newDifficulty = difficulty + step;

					// An in-range move resets the score, to fallbackAccuracy going down and to
					// startingAccuracy going up, so the new level is judged afresh.
					if (newDifficulty >= minimumDifficulty && newDifficulty <= maximumDifficulty)
					{
						if (newDifficulty < difficulty)
						{
							currentAccuracy = fallbackAccuracy;
						}
						else
						{
							currentAccuracy = startingAccuracy;
						}

						difficulty = newDifficulty;
					}
					else
					{
						// A step past either end keeps the difficulty and logs a reversal at it,
						// without resetting the score.
						reversed = true;
					}

					if (reversed)
					{
						reversalStats.Append(oldDifficulty);
					}
				}
			}

			return ShouldContinue();
		}

		/// <summary>
		/// MustEnd stops at once. A met termination rule stops only when CanEnd is true; otherwise
		/// it sets endAtMinimumTime and returns true.
		/// </summary>
		private bool ShouldContinue()
		{
			bool canEnd = TimeConstraint.CanEnd;

			if ((canEnd && endAtMinimumTime) || TimeConstraint.MustEnd)
			{
				isDone = true;
			}
			else if (TerminationRule.IsDone(totalTrials, reversalStats.Count))
			{
				if (!canEnd)
				{
					endAtMinimumTime = true;
					return true;
				}
				else
				{
					isDone = true;
				}
			}

			return !isDone;
		}
		#endregion

		/// <summary>
		/// With beta 0.9 and cutoffs 6 and 8, a score of 6.5 after a miss becomes 5.85, below 6, so
		/// the step is -1.
		/// </summary>
		private int UpdateAccuracy(double accuracy)
		{
			currentAccuracy = currentAccuracy * beta + accuracy;

			int step = 0;
			if (currentAccuracy < minAccuracyCutoff)
			{
				step = -1;
			}
			else if (currentAccuracy > maxAccuracyCutoff)
			{
				step = 1;
			}

			// The floor is applied after the step is chosen, so a miss at the minimum level can
			// still ask for -1 while the score stays no lower than the cutoff.
			if (difficulty == minimumDifficulty)
			{
				currentAccuracy = Math.Max(minAccuracyCutoff, currentAccuracy);
			}

			return step;
		}
	}
}
