/*
 * Checks the adaptive difficulty algorithms by configuring each through its properties, calling
 * Initialize, and feeding it correct and incorrect trial results. SubmitTrialResult returns true
 * while the run goes on and false for the result that ends it, after which IsDone is set.
 * Difficulty, Threshold and LivesLeft are checked between submissions. The last test moves engine
 * time forward so that a minimum-time constraint is met, and reuses one instance across two runs.
 */
using Algorithm.AdaptiveDifficultyAlgorithm;
using Algorithm.AlgorithmTimeConstraints;
using Xunit;

namespace Games.Tests
{
    public class AdaptiveDifficultyTests
    {
        [Fact]
        public void MaxErrorsProgressionAdvancesOnEnoughCorrectAndStopsAtFailedLevel()
        {
            var algorithm = new StandardDifficultyProgressionMaxErrorsAlgorithm
            {
                StartingDifficulty = 2, MaximumDifficulty = 5, TrialsPerLevel = 3, MaximumErrorsToAdvance = 1,
                TimeConstraint = new AlgorithmNoTimeConstraint()
            };
            algorithm.Initialize();

            // At level 2, three trials with one error stay within MaximumErrorsToAdvance of 1. The
            // level rises to 3, and 2 becomes the threshold.
            Assert.True(algorithm.SubmitTrialResult(IAdaptiveDifficultyAlgorithm.TrialResult.Correct));
            Assert.True(algorithm.SubmitTrialResult(IAdaptiveDifficultyAlgorithm.TrialResult.Incorrect));
            Assert.True(algorithm.SubmitTrialResult(IAdaptiveDifficultyAlgorithm.TrialResult.Correct));
            Assert.Equal(3, algorithm.Difficulty);
            Assert.Equal(2, algorithm.Threshold);

            // At level 3, two errors exceed the limit. The third trial ends the run and the
            // threshold stays at 2.
            Assert.True(algorithm.SubmitTrialResult(IAdaptiveDifficultyAlgorithm.TrialResult.Incorrect));
            Assert.True(algorithm.SubmitTrialResult(IAdaptiveDifficultyAlgorithm.TrialResult.Incorrect));
            Assert.False(algorithm.SubmitTrialResult(IAdaptiveDifficultyAlgorithm.TrialResult.Correct));
            Assert.True(algorithm.IsDone);
            Assert.Equal(2, algorithm.Threshold);
        }

        [Fact]
        public void LivesAlgorithmClimbsAndEndsWhenLivesAreSpent()
        {
            var algorithm = new LivesDifficultyAlgorithm
            {
                NumLives = 2, MinimumDifficulty = 1, MaximumDifficulty = 9, MinimumCorrectToAdvance = 2,
                NumConsecutiveIncorrectToLoseLife = 2, MinCorrectAtMaxDifficultyToStop = 3
            };
            algorithm.Initialize();
            var correct = IAdaptiveDifficultyAlgorithm.TrialResult.Correct;
            var incorrect = IAdaptiveDifficultyAlgorithm.TrialResult.Incorrect;

            // Two correct answers reach MinimumCorrectToAdvance, so the difficulty rises from 1 to
            // 2.
            Assert.True(algorithm.SubmitTrialResult(correct));
            Assert.True(algorithm.SubmitTrialResult(correct));
            Assert.Equal(2, algorithm.Difficulty);
            // Incorrect, correct, incorrect has no two errors in a row, so no life is lost.
            Assert.True(algorithm.SubmitTrialResult(incorrect));
            Assert.True(algorithm.SubmitTrialResult(correct));
            Assert.True(algorithm.SubmitTrialResult(incorrect));
            Assert.Equal(2, algorithm.LivesLeft);
            // This makes two consecutive errors, costing one life.
            Assert.True(algorithm.SubmitTrialResult(incorrect));
            Assert.Equal(1, algorithm.LivesLeft);
            // Two more consecutive errors spend the last life. The second of them ends the run,
            // and later results are refused with false.
            Assert.True(algorithm.SubmitTrialResult(incorrect));
            Assert.False(algorithm.SubmitTrialResult(incorrect));
            Assert.True(algorithm.IsDone);
            Assert.False(algorithm.SubmitTrialResult(correct));
        }

        [Fact]
        public void FixedTrialsRunOneTrialPerListedDifficulty()
        {
            // The list gives one trial per entry, in order. The result does not change the next
            // difficulty, and the last entry ends the run.
            var algorithm = new FixedTrialsDifficultyAlgorithm { Trials = "2,3,5" };
            algorithm.Initialize();
            Assert.Equal(2, algorithm.Difficulty);
            Assert.True(algorithm.SubmitTrialResult(IAdaptiveDifficultyAlgorithm.TrialResult.Incorrect));
            Assert.Equal(3, algorithm.Difficulty);
            Assert.True(algorithm.SubmitTrialResult(IAdaptiveDifficultyAlgorithm.TrialResult.Correct));
            Assert.Equal(5, algorithm.Difficulty);
            Assert.False(algorithm.SubmitTrialResult(IAdaptiveDifficultyAlgorithm.TrialResult.Correct));
            Assert.True(algorithm.IsDone);
        }

        [Fact]
        public void StandardProgressionShortCircuitsAndEndsPastTheMaximum()
        {
            var algorithm = new StandardDifficultyProgressionAlgorithm
            {
                StartingDifficulty = 1, MaximumDifficulty = 2, TrialsPerLevel = 3, MinimumCorrectToAdvance = 2, ShortCircuiting = true
            };
            algorithm.Initialize();
            var correct = IAdaptiveDifficultyAlgorithm.TrialResult.Correct;

            // Short-circuiting advances as soon as 2 of the 3 trials are correct, without waiting
            // for the third.
            Assert.True(algorithm.SubmitTrialResult(correct));
            Assert.True(algorithm.SubmitTrialResult(correct));
            Assert.Equal(2, algorithm.Difficulty);
            // At the maximum level 2, reaching two correct answers would pass the maximum, so the
            // run ends there with 2 as the threshold.
            Assert.True(algorithm.SubmitTrialResult(IAdaptiveDifficultyAlgorithm.TrialResult.Incorrect));
            Assert.True(algorithm.SubmitTrialResult(correct));
            Assert.False(algorithm.SubmitTrialResult(correct));
            Assert.True(algorithm.IsDone);
            Assert.Equal(2, algorithm.Threshold);
        }
        [Fact]
        public void StaircaseRunAgainKeepsItsTerminationRuleAfterARunThatWaitedForTheMinimumTime()
        {
            var algorithm = new SimpleStaircaseDifficultyAlgorithm
            {
                StartingDifficulty = 1, MinimumDifficulty = 1, MaximumDifficulty = 5, NumHitsToProgress = 1, NumErrorsToRegress = 1,
                ProgressionStepSize = 1, RegressionStepSize = 1,
                TerminationRule = new Algorithm.AdaptiveDifficultyAlgorithm.SimpleStaircase.TrialCountTermination { Value = 3 },
                TimeConstraint = new AlgorithmMinTimeConstraint { MinimumTime = 1 }
            };
            var correct = IAdaptiveDifficultyAlgorithm.TrialResult.Correct;
            algorithm.Initialize();
            // Three trials meet the count of 3, but the run goes on until the 1 of MinimumTime has
            // passed. Advancing 1.1 of engine time lets the fourth result end it.
            for (int i = 0; i < 3; i++) Assert.True(algorithm.SubmitTrialResult(correct));
            UnityStandIn.Engine.RunFor(1.1f);
            Assert.False(algorithm.SubmitTrialResult(correct));

            // the same algorithm runs the next part (the practice's and the assessment's datasets share it)
            algorithm.Initialize();
            UnityStandIn.Engine.RunFor(1.1f);
            Assert.True(algorithm.SubmitTrialResult(correct));
            Assert.True(algorithm.SubmitTrialResult(correct));
            Assert.False(algorithm.SubmitTrialResult(correct));
        }
    }
}
