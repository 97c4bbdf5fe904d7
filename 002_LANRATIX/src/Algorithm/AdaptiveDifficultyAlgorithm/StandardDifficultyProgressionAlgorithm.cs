/*
 * Moves a level counter up through fixed blocks of trials. Initialize sets the starting level, and
 * each non-neutral SubmitTrialResult adds to the counts for the current level and, once the block
 * can be judged, passes or ends it. A passed block resets both counts, and a failed one sets
 * isDone, after which every call returns false. Threshold is the highest level whose correct count
 * reached MinimumCorrectToAdvance, starting one below StartingDifficulty.
 */
using RALNOFEN.Parameters;

namespace Algorithm.AdaptiveDifficultyAlgorithm
{
    /// <summary>
    /// Runs `TrialsPerLevel` trials per level and advances when at least `MinimumCorrectToAdvance` of them are
    /// correct (or, below `AlwaysAdvancedToDifficulty`, in any case); ends at the first failed level or past the
    /// maximum. With `ShortCircuiting` a level is passed as soon as enough trials are correct.
    /// </summary>
    [PropertyChoiceTitle("Standard Progression")]
    public class StandardDifficultyProgressionAlgorithm : AdaptiveDifficultyAlgorithmBase
    {
        private int difficulty;

        private int numCorrectThisLevel;
        private int numTrialsThisLevel;

        private int threshold;

        private bool isDone;

        [DisplayInputField("StartingDifficulty")]
        public int StartingDifficulty { get; set; }
        [DisplayInputField("MaximumDifficulty")]
        public int MaximumDifficulty { get; set; }
        [DisplayInputField("TrialsPerLevel")]
        public int TrialsPerLevel { get; set; }
        [DisplayInputField("MinimumCorrectToAdvance")]
        public int MinimumCorrectToAdvance { get; set; }
        [DisplayInputField("AlwaysAdvancedToDifficulty")]
        public int AlwaysAdvancedToDifficulty { get; set; }
        [DisplayInputField("ShortCircuiting")]
        public bool ShortCircuiting { get; set; }

        public override int Difficulty => difficulty;
        public override double Threshold => threshold;
        public override bool IsDone => isDone;

        public override void Initialize()
        {
            difficulty = StartingDifficulty;
            numCorrectThisLevel = 0;
            numTrialsThisLevel = 0;
            threshold = StartingDifficulty - 1;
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

            numTrialsThisLevel++;
            numCorrectThisLevel += (result == IAdaptiveDifficultyAlgorithm.TrialResult.Correct) ? 1 : 0;

            // Without short circuiting nothing is judged until the block is full. With it, the
            // block is judged after every trial: with 4 trials and 3 needed, Correct, Correct,
            // Correct passes on the third trial.
            if (!ShortCircuiting && numTrialsThisLevel < TrialsPerLevel)
            {
                return true;
            }

            bool overMinimumResponses = numCorrectThisLevel >= MinimumCorrectToAdvance;

            if (overMinimumResponses)
            {
                threshold = difficulty;
            }

            // Levels passed only through this rule leave the threshold where it was.
            bool advancedToCurrentDifficulty = difficulty < AlwaysAdvancedToDifficulty && numTrialsThisLevel >= TrialsPerLevel;

            if (overMinimumResponses || advancedToCurrentDifficulty)
            {
                numCorrectThisLevel = 0;
                numTrialsThisLevel = 0;

                // Passing the maximum level ends the run instead of advancing, after the threshold
                // has already been raised to it.
                if (difficulty + 1 > MaximumDifficulty)
                {
                    isDone = true;
                    return false;
                }

                difficulty++;
                return true;
            }

            // A block that can no longer reach the minimum still runs to its full length before it
            // fails.
            if (numTrialsThisLevel < TrialsPerLevel)
            {
                // Short circuiting: the level can still be passed
                return true;
            }

            isDone = true;
            return false;
        }
    }
}
