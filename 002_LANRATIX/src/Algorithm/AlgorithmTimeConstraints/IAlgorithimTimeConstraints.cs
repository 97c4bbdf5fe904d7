using RALNOFEN.Parameters;

namespace Algorithm.AlgorithmTimeConstraints
{
    [PropertyGroupTitle("Time Constraint", "")]
    public interface IAlgorithimTimeConstraints : IPropertyGroup
    {
        /// <summary>
        /// Starts the clock.
        /// </summary>
        void Initialize();

        /// <summary>
        /// Whether enough time has passed for the session to end.
        /// </summary>
        bool CanEnd { get; }

        /// <summary>
        /// Whether the session has run out of time and must end now.
        /// </summary>
        bool MustEnd { get; }
    }
}
