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

            Assert.True(algorithm.SubmitTrialResult(IAdaptiveDifficultyAlgorithm.TrialResult.Correct));
            Assert.True(algorithm.SubmitTrialResult(IAdaptiveDifficultyAlgorithm.TrialResult.Incorrect));
            Assert.True(algorithm.SubmitTrialResult(IAdaptiveDifficultyAlgorithm.TrialResult.Correct));
            Assert.Equal(3, algorithm.Difficulty);
            Assert.Equal(2, algorithm.Threshold);

            Assert.True(algorithm.SubmitTrialResult(IAdaptiveDifficultyAlgorithm.TrialResult.Incorrect));
            Assert.True(algorithm.SubmitTrialResult(IAdaptiveDifficultyAlgorithm.TrialResult.Incorrect));
            Assert.False(algorithm.SubmitTrialResult(IAdaptiveDifficultyAlgorithm.TrialResult.Correct));
            Assert.True(algorithm.IsDone);
            Assert.Equal(2, algorithm.Threshold);
        }
    }
}
