/*
 * Runs an adaptive staircase in blocks: counted trials are grouped into blocks of TrialsPerBlock,
 * and a block with at least MinimumCorrectToAdvance correct answers raises difficulty by one, up
 * to MaximumDifficulty. Threshold holds the last difficulty passed. Ending needs two things: a
 * reason (reaching the maximum, or TerminationRule reporting done) and TimeConstraint.CanEnd.
 * TimeConstraint.MustEnd ends the session regardless. Initialize must run before
 * SubmitTrialResult, because it resets the counters and the time constraint.
 */
using Algorithm.AlgorithmTimeConstraints;
using RALNOFEN.MonoBehaviours.DataVisualizers;
using RALNOFEN.Parameters;
using UnityEngine;
using Algorithm.AdaptiveDifficultyAlgorithm.BlockAccuracyAlgorithmRules;

namespace Algorithm.AdaptiveDifficultyAlgorithm
{
    [PropertyChoiceTitle("Block-based Accuracy", "")]
    public class BlockAccuracyAlgorithm : AdaptiveDifficultyAlgorithmBase
    {
        private int difficulty;
        private int numCorrectThisBlock = 0;
        private int numTrialsThisBlock = 0;
        private int totalTrials = 0;
        private int totalFailedBlocks = 0;
        /// <summary>
        /// Last difficulty passed; it starts one below StartingDifficulty to mean none yet, so a
        /// start of 3 gives 2.
        /// </summary>
        private int threshold;
        /// <summary>
        /// Latched reason to stop; the session only stops once TimeConstraint.CanEnd is also true.
        /// </summary>
        private bool endWhenAllowed = false;
        private bool isDone = false;
        
        [DisplayInputField("StartingDifficulty")]
        public int StartingDifficulty { get; set; }
        [DisplayInputField("MaximumDifficulty")]
        public int MaximumDifficulty { get; set; }
        [DisplayInputField("TrialsPerBlock")]
        public int TrialsPerBlock { get; set; }
        [DisplayInputField("MinimumCorrectToAdvance")]
        public int MinimumCorrectToAdvance { get; set; }
        [DisplayInputField("ShortCircuiting")]
        public bool ShortCircuiting { get; set; }
        [AppendSelection(
            typeof(TrialCountTermination),
            typeof(FailedBlocksTermination),
            typeof(NoTermination))]
        public ITerminationRule TerminationRule { get; set; }
        [AppendSelection(
            typeof(AlgorithmNoTimeConstraint),
            typeof(AlgorithmMinTimeConstraint),
            typeof(AlgorithmMaxTimeConstraint),
            typeof(AlgorithmMinMaxTimeConstraint))]
        public IAlgorithimTimeConstraints TimeConstraint { get; set; }

        /// <summary>
        /// These counters are what TerminationRule.IsDone reads, since it is handed this instance.
        /// </summary>
        public int NumTrialsThisBlock => numTrialsThisBlock;
        public int NumCorrectThisBlock => numCorrectThisBlock;
        public int TotalTrials => totalTrials;
        public int TotalFailedBlocks => totalFailedBlocks;

        public override int Difficulty => difficulty;
        public override double Threshold => threshold;
        public override bool IsDone => isDone;
        public override void Initialize()
        {
            difficulty = StartingDifficulty;
            numCorrectThisBlock = 0;
            numTrialsThisBlock = 0;
            totalTrials = 0;
            totalFailedBlocks = 0;
            threshold = StartingDifficulty - 1;
            endWhenAllowed = false;
            isDone = false;

            TimeConstraint.Initialize();
        }

        /// <summary>
        /// Records a trial result.
        /// Returns `true` if that changed the threshold and difficulty.
        /// </summary>
        public override bool SubmitTrialResult(IAdaptiveDifficultyAlgorithm.TrialResult result)
        {
            if (isDone)
            {
                // No more Trials? Let experimenter decide
                return false;
            }
            
            bool shouldEnd = TimeConstraint.CanEnd;

            // Checked before the result is recorded, so the trial that ends the session is not
            // counted.
            if ((shouldEnd && endWhenAllowed) || TimeConstraint.MustEnd)
            {
                // Session ends due to a manual time constraint. This occurs
                // after the current block has finished.
                // If shouldEnd is true, the session ends immediately.
                isDone = true;
                return false;
            }

            // Neutral results touch no counter and still return true.
            if (result == IAdaptiveDifficultyAlgorithm.TrialResult.Neutral)
            {
                // Discard neutral results
                return true;
            }

            if (result == IAdaptiveDifficultyAlgorithm.TrialResult.Correct)
            {
                numCorrectThisBlock++;
            }

            numTrialsThisBlock++;
            totalTrials++;

            // E.g. TrialsPerBlock 5 and MinimumCorrectToAdvance 4: with ShortCircuiting the block
            // closes after the fourth correct answer; without it the block runs all 5 trials.
            bool hitCorrectionsTarget = numCorrectThisBlock >= MinimumCorrectToAdvance;

            // Complete this block?
            if (numTrialsThisBlock >= TrialsPerBlock || (ShortCircuiting && hitCorrectionsTarget))
            {
                if (hitCorrectionsTarget)
                {
                    // Adjust difficulty
                    threshold = difficulty;

                    // At the top, e.g. MaximumDifficulty 5 at difficulty 5, difficulty stays put
                    // and the session is flagged to end.
                    if (difficulty + 1 > MaximumDifficulty)
                    {
                        // Adjust difficulty & conclude
                        threshold = difficulty;
                        endWhenAllowed = true;
                    }
                    else
                    {
                        difficulty++;
                    }
                }
                else
                {
                    // Didn't hit target
                    totalFailedBlocks++;
                }

                // Counters reset after both passing and failing, so the next block starts from
                // zero.
                numCorrectThisBlock = 0;
                numTrialsThisBlock = 0;
            }


            // Consulted after every counted trial, so it sees the updated block and total counts.
            if (TerminationRule.IsDone(this))
            {
                endWhenAllowed = true;
            }

            // When a reason exists but CanEnd was false, trials keep being accepted until a later
            // call finds CanEnd true.
            if (endWhenAllowed && shouldEnd)
            {
                // Session ends due to a manual termination criterion. This occurs
                // after the current block has finished.
                // If shouldEnd is true, the session ends immediately.
                isDone = true;
                return false;
            }

            return true;
        }

    }
}
