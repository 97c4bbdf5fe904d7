/*
 * Settings for one dataset. minSum, maxSum and numTrials drive NextTrial and Count, and
 * EFMatPasatDataSource overwrites every default here with its own values.
 */
namespace EFMatPasat {
    public class EFMatPasatDatasetConfig {
        public int minSum;
        public int maxSum;
        public int numTrials;

        public int minSumFirstSet = 6;
        public int maxSumFirstSet = 10;
        public int minSumSecondSet = 11;
        public int maxSumSecondSet = 15;
        public int numTrialsPerPracticeBlock = 6;
        public int numTrialsPerBlock = 21;
    }
}
