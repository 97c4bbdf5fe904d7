/*
 * Settings the data source reads to decide which datasets to build and how many rows each holds.
 * Every enable flag defaults to true. taskOnly defaults to false, and when set it overrides all of
 * them.
 */
using System.Collections.Generic;
using TaskPattern;

namespace EFMatCancellation
{
    public class EFMatCancellationDataSourceConfig : ITaskDataSourceConfig
    {
        public bool taskOnly = false;
        public EFMatCancellationTaskConfig.StimSetType stimSetType;
        public List<EFMatCancellationStimulusSet> stimulusSets;

        public bool enableDogTutorial = true;
        public bool enableDogPractice = true;
        public bool enableDogRemedial = true;
        public bool enableDogAssessment = true;

        public bool enableCatTutorial = true;
        public bool enableCatPractice = true;
        public bool enableCatRemedial = true;
        public bool enableCatAssessment = true;

        public bool enableMixedTutorial = true;
        public bool enableMixedPractice = true;
        public bool enableMixedRemedial = true;
        public bool enableMixedAssessment = true; 

        public int numSingleAssessmentTrials;
        public int numMixedAssessmentTrials;

        public int numPracticeTrials;

        /// <summary>
        /// Set count for the mixed and task-only assessments; single-species assessments use a
        /// fixed 10 instead.
        /// </summary>
        public int numOfSetsPerBlock;
    }
}
