using JetBrains.Annotations;

namespace LANRATIX.ACE.Games
{
    /// <summary>
    /// Section must be non-null, as the NotNull annotation on GetStarsFromScore states.
    /// </summary>
    public interface IGameStarsCalculator
    {
        #region Properties

        /// <summary>
        /// When false, a lower score earns more stars, for example when a smaller time is better.
        /// </summary>
        bool theHigherTheBetter { get; }
        #endregion //Properties
        #region Public abstract methods

        void Load();
        /// <summary>
        /// Gets the amount of starts depending on the Game result (can be paramatized)
        /// </summary>
        /// <param name="score">Score the student got</param>
        /// <param name="section">Section to use. Useful for games that have seveval difficuly levels</param>
        int GetStarsFromScore(float score, [NotNull] string section, int minimunStars, int maximumStars);
        #endregion //Public abstract methods
    }
}
