/*
 * Runs a staircase over integer levels. Initialize resets all counters from the properties, each
 * SubmitTrialResult call then moves the level and the lives, and callers read Difficulty,
 * Threshold, IsDone and LivesLeft between calls. Threshold is the highest level passed, starting
 * one below the lowest level. Swapped minimum and maximum properties still give a valid range,
 * because every use orders them with Math.Min and Math.Max.
 */
using System;
using RALNOFEN.Parameters;

namespace Algorithm.AdaptiveDifficultyAlgorithm
{
    /// <summary>
    /// Starts at the minimum difficulty and steps up after enough correct trials at a level.
    /// A run of consecutive incorrect trials costs a life and steps down a level.
    /// Ends when the lives are spent or after enough correct trials at the maximum difficulty.
    /// </summary>
    [PropertyChoiceTitle("Lives")]
    public class LivesDifficultyAlgorithm : AdaptiveDifficultyAlgorithmBase
    {
        private int difficulty;
        private int livesLeft;
        /// <summary>
        /// Counts correct trials at this level. An incorrect trial that costs no life leaves it
        /// alone, so progress at the level is not undone.
        /// </summary>
        private int numCorrectThisLevel;
        private int numConsecutiveIncorrect;
        private int threshold;
        private bool isDone;

        [DisplayInputField("NumLives")]
        public int NumLives { get; set; }
        [DisplayInputField("MinimumDifficulty")]
        public int MinimumDifficulty { get; set; }
        [DisplayInputField("MaximumDifficulty")]
        public int MaximumDifficulty { get; set; }
        [DisplayInputField("MinimumCorrectToAdvance")]
        public int MinimumCorrectToAdvance { get; set; }
        [DisplayInputField("NumConsecutiveIncorrectToLoseLife")]
        public int NumConsecutiveIncorrectToLoseLife { get; set; }
        [DisplayInputField("MinCorrectAtMaxDifficultyToStop")]
        public int MinCorrectAtMaxDifficultyToStop { get; set; }

        public int LivesLeft => livesLeft;

        public override int Difficulty => difficulty;
        public override double Threshold => threshold;
        public override bool IsDone => isDone;

        public override void Initialize()
        {
            difficulty = Math.Min(MinimumDifficulty, MaximumDifficulty);
            livesLeft = NumLives;
            numCorrectThisLevel = 0;
            numConsecutiveIncorrect = 0;
            threshold = difficulty - 1;
            isDone = false;
        }

        public override bool SubmitTrialResult(IAdaptiveDifficultyAlgorithm.TrialResult result)
        {
            if (isDone)
            {
                return false;
            }

            if (result == IAdaptiveDifficultyAlgorithm.TrialResult.Neutral)
            {
                // Discard neutral results
                return true;
            }

            int maximumDifficulty = Math.Max(MinimumDifficulty, MaximumDifficulty);
            int minimumDifficulty = Math.Min(MinimumDifficulty, MaximumDifficulty);

            if (result == IAdaptiveDifficultyAlgorithm.TrialResult.Correct)
            {
                numConsecutiveIncorrect = 0;
                numCorrectThisLevel++;

                if (difficulty >= maximumDifficulty)
                {
                    // At the top the count keeps growing. The threshold check runs before the stop
                    // check, so the stopping trial still records the top level if the advance
                    // count was reached.
                    if (numCorrectThisLevel >= MinimumCorrectToAdvance)
                    {
                        threshold = difficulty;
                    }

                    if (numCorrectThisLevel >= MinCorrectAtMaxDifficultyToStop)
                    {
                        isDone = true;
                        return false;
                    }
                }
                else if (numCorrectThisLevel >= MinimumCorrectToAdvance)
                {
                    // Math.Max keeps the threshold from dropping when a level is passed again
                    // after a step down. With bounds 1 to 5 and three to advance, three correct
                    // trials at level 1 raise the threshold from 0 to 1 and the level to 2.
                    threshold = Math.Max(threshold, difficulty);
                    difficulty++;
                    numCorrectThisLevel = 0;
                }

                return true;
            }

            numConsecutiveIncorrect++;

            if (numConsecutiveIncorrect >= NumConsecutiveIncorrectToLoseLife)
            {
                livesLeft--;
                numConsecutiveIncorrect = 0;

                // With NumLives at 0 or less, the first lost life already ends the run.
                if (livesLeft <= 0)
                {
                    isDone = true;
                    return false;
                }

                if (difficulty > minimumDifficulty)
                {
                    difficulty--;
                    numCorrectThisLevel = 0;
                }
            }

            return true;
        }
    }
}
