/*
 * Holds the switches and trial counts that the countermanding data source reads to decide which
 * datasets to build and how many trials each gets.
 */
namespace EFMatCountermanding
{
    public class EFMatCountermandingDataSourceConfig : EFMatCongruency.EFMatCongruencyDataSourceConfig
    {
        /// <summary>
        /// When true, every enable flag below is ignored.
        /// </summary>
        public bool taskOnly = false;

        public bool enableTargetPractice = true;
        public bool enableTargetRemedial = true;
        public bool enableTargetAssessment = true;
        /// <summary>
        /// Unassigned counts are 0; each EachSide count is used for both left and right of one stim
        /// type.
        /// </summary>
        public int numPracticeRoundsEachSide;
        public int numTrainingRoundsEachSide;
        public bool enableNonTargetPractice = true;
        public bool enableNonTargetRemedial = true;
        public bool enableNonTargetAssessment = true;
        public bool enableMixedPractice = true;
        public bool enableMixedRemedial = true;

        /// <summary>
        /// These size mixed practice and remedial; the numMixed counts below size the mixed
        /// assessment and the task-only dataset.
        /// </summary>
        public int numMixedPracticeLeftTargetRounds;
        public int numMixedPracticeRightTargetRounds;
        public int numMixedPracticeLeftNonTargetRounds;
        public int numMixedPracticeRightNonTargetRounds;

        public int numMixedLeftTargetRounds;
        public int numMixedRightTargetRounds;
        public int numMixedLeftNonTargetRounds;
        public int numMixedRightNonTargetRounds;
    }
}
