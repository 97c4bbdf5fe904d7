/*
 * Settings for one comparison task, read by the task and its views. It holds stage flags, logging
 * and timing sources, data source, dataset, stimulus set, stimulus and number-set labels, remedial
 * settings, trial timeout and whether a submit button is used.
 */
using UnityEngine;
using TaskPattern;
using EFMat;

namespace EFMatComparison
{
    public class EFMatComparisonTaskConfig : ITaskConfig, IEFMatHasLoggingMeta, ITaskTimingConfigSource
    {
        public bool taskOnly;
        public bool enableTutorial = true;
        public bool enablePractice = true;
        public bool enableRemedial = true;

        public EFMatLoggingMeta LoggingMeta { get; set; }
        public ITaskTimingConfig TimingConfig { get; set; }

        public EFMatComparisonDataSource dataSource;
        /// <summary>
        /// The task divides by dataset.Count to compute progress.
        /// </summary>
        public EFMatComparisonDataset dataset;
        public EFMatComparisonStimulusSet stimulusSet;

        public EFMatComparisonDatasetItem.StimType stimType;
        public EFMatComparisonDatasetItem.NumberSetLabel numberSetLabel;

        public bool usingRemedial;
        public int practiceErrorsForRemedial;

        /// <summary>
        /// Copied into each trial's stimulus view config; useSubmit goes to the response view
        /// config the same way.
        /// </summary>
        public float trialTimeoutTime = 0.5f;

        public bool useSubmit;
    }
}
