using RALNOFEN.Parameters;

namespace Algorithm.AdaptiveDifficultyAlgorithm
{
    [PropertyGroupTitle("Adaptive Difficulty Algorithm", "")]
    public interface IAdaptiveDifficultyAlgorithm : IPropertyGroup
    {
        enum TrialResult
        {
            Correct,
            Incorrect,
            Neutral
        }

        int Difficulty { get; }
        double Threshold { get; }
        bool IsDone { get; }

        void Initialize();

        /// <summary>
        /// Records a trial result.
        /// Returns `false` once the algorithm is done and no further trial should be run.
        /// </summary>
        bool SubmitTrialResult(TrialResult result);

        bool SubmitTrialResult(bool correct)
        {
            return SubmitTrialResult(correct ? TrialResult.Correct : TrialResult.Incorrect);
        }
    }
}
