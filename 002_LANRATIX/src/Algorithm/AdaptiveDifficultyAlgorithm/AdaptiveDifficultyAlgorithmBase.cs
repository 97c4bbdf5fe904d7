/*
 * Abstract property-group base for difficulty algorithms; it implements none of its members
 * itself, so each subclass supplies the state and logic.
 */
using RALNOFEN.Parameters;

namespace Algorithm.AdaptiveDifficultyAlgorithm
{
    public abstract class AdaptiveDifficultyAlgorithmBase : CommonPropertyGroup, IAdaptiveDifficultyAlgorithm
    {
        public abstract int Difficulty { get; }
        public abstract double Threshold { get; }
        public abstract bool IsDone { get; }

        public abstract void Initialize();
        public abstract bool SubmitTrialResult(IAdaptiveDifficultyAlgorithm.TrialResult result);
    }
}
