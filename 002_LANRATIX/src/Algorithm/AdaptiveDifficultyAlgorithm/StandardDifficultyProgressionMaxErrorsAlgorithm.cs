/*
 * Moves through difficulty levels in blocks of TrialsPerLevel trials, advancing by one when a
 * block has enough results that are not Incorrect. The last passed level is recorded as Threshold.
 * Initialize must run first. Each SubmitTrialResult checks the time constraint before counting the
 * trial, then either waits for the block to fill or, with ShortCircuiting, evaluates after every
 * trial. Passing beyond MaximumDifficulty or failing a block ends the run; while TimeConstraint
 * cannot end yet, it sets endAtMinimumTime and keeps going instead.
 */
using Algorithm.AlgorithmTimeConstraints;
using RALNOFEN.Parameters;

namespace Algorithm.AdaptiveDifficultyAlgorithm
{
    [PropertyChoiceTitle("Standard Progression Max Errors")]
    public class StandardDifficultyProgressionMaxErrorsAlgorithm : AdaptiveDifficultyAlgorithmBase
    {
        private int difficulty;

        private int numIncorrectThisLevel;
        private int numTrialsThisLevel;

        /// <summary>
        /// Highest level passed so far. It starts one below StartingDifficulty, which is what a run
        /// with no passes reports.
        /// </summary>
        private int threshold;

        private bool isDone;
        private bool endAtMinimumTime;

        [DisplayInputField("StartingDifficulty")]
        public int StartingDifficulty { get; set; }
        [DisplayInputField("MaximumDifficulty")]
        public int MaximumDifficulty { get; set; }
        [DisplayInputField("TrialsPerLevel")]
        public int TrialsPerLevel { get; set; }

        [DisplayInputField("MaximumErrorsToAdvance")]
        public int MaximumErrorsToAdvance { get; set; }
        [DisplayInputField("AlwaysAdvancedToDifficulty")]
        public int AlwaysAdvancedToDifficulty { get; set; }
        [DisplayInputField("ShortCircuiting")]
        public bool ShortCircuiting { get; set; }

        [AppendSelection(
            typeof(AlgorithmNoTimeConstraint),
            typeof(AlgorithmMinTimeConstraint),
			typeof(AlgorithmMaxTimeConstraint),
			typeof(AlgorithmMinMaxTimeConstraint))]
        public IAlgorithimTimeConstraints TimeConstraint { get; set; }

        #region interface overrides
        public override int Difficulty => difficulty;

        public override double Threshold => threshold;

        public override bool IsDone => isDone;

        public override void Initialize()
        {
            difficulty = StartingDifficulty;
            numIncorrectThisLevel = 0;
            numTrialsThisLevel = 0;
            threshold = StartingDifficulty - 1;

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

            // Time is checked before the trial is counted, so a result that arrives once the run
            // must end is not counted.
            bool canEnd = TimeConstraint.CanEnd;
            if ( (canEnd && endAtMinimumTime) || TimeConstraint.MustEnd)
            {
                isDone = true;
                return false;
            }

            numTrialsThisLevel++;
            // Only Incorrect counts as an error, so Neutral results count as correct below.
            numIncorrectThisLevel += (result == IAdaptiveDifficultyAlgorithm.TrialResult.Incorrect) ? 1 : 0;

            if(!ShortCircuiting && numTrialsThisLevel < TrialsPerLevel)
            {
                return true;
            }

            int numCorrectThisLevel = numTrialsThisLevel - numIncorrectThisLevel;

            // Example: TrialsPerLevel 5 and MaximumErrorsToAdvance 1 need 4 correct; with
            // ShortCircuiting, the level passes on the fourth straight correct trial.
            int requiredCorrect = TrialsPerLevel - MaximumErrorsToAdvance;
            bool overMinimumResponses = numCorrectThisLevel >= requiredCorrect;

            if(overMinimumResponses)
            {
                threshold = difficulty;
            }

            // Below AlwaysAdvancedToDifficulty, a full block moves up even when failed, but
            // threshold is not raised.
            bool advancedToCurrentDifficulty = difficulty < AlwaysAdvancedToDifficulty && numTrialsThisLevel >= TrialsPerLevel;

            if (overMinimumResponses || advancedToCurrentDifficulty)
            {
                difficulty++;
                numIncorrectThisLevel = 0;
                numTrialsThisLevel = 0;
                
                if(difficulty <= MaximumDifficulty)
                {
                    return true;
                }
                else
                {
                    // While time cannot end, difficulty is held at MaximumDifficulty and further
                    // blocks repeat there until CanEnd.
                    if (!canEnd)
                    {
                        difficulty = MaximumDifficulty; // dont let it go beyond maximum

                        endAtMinimumTime = true;
                        return true;
                    }

                    isDone = true;
                    return false;
                }
            }
            else
            {
                // With ShortCircuiting, a level that can no longer pass still runs until its block
                // is full.
                bool notEnoughTrialsAtThisLevel = ShortCircuiting && numTrialsThisLevel < TrialsPerLevel;
                if (notEnoughTrialsAtThisLevel)
                {
                    return true;
                }
                else
                {
                    // Counters are not reset here, so while waiting for CanEnd each further trial
                    // is judged on the growing totals and can still pass the level.
                    if (!canEnd)
                    {
                        endAtMinimumTime = true;
                        return true;
                    }

                    isDone = true;
                    return false;
                }
            }
        }
        #endregion
    }
}
