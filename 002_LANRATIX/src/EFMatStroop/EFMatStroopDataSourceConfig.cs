/*
 * Stroop data settings: phase flags, taskOnly for a single dataset, trials per problem type,
 * neutral stimulus sizes, and the number range with its least pair difference.
 */
using EFMatComparison;

namespace EFMatStroop
{
    public class EFMatStroopDataSourceConfig : EFMatComparisonDataSourceConfig
    {
        public bool taskOnly;
        public bool enableTutorial = true;
        public bool enablePractice = true;
        public bool enableRemedial = true;

        public int numberOfTrialsPerCondition;
        public int numberOfStimulusSizes;
        public int min;
        public int max;
        public int minDiff;
    }
}
