/*
 * Settings for a Number Line task: data inputs, stage toggles, submit mode, number-set label and
 * cue time, plus timing config and logging meta set through their interfaces.
 */
using TaskPattern;

namespace EFMatNumberLine
{
    public class EFMatNumberLineTaskConfig : ITaskConfig, EFMat.IEFMatHasLoggingMeta, ITaskTimingConfigSource
    {
        // Input
        public bool taskOnly = false;
        public EFMatNumberLineDataSource dataSource;
        public EFMatNumberLineDataset dataset;
        public EFMatNumberLineStimulusSet stimulusSet;
        
        // Misc
        public bool enableTutorial = true;
        public bool enablePractice = true;
        public bool enableRemedial = true;
        public bool usingRemedial = false;
        public int practiceErrorsForRemedial;
        public bool useSubmit = false;
        /// <summary>
        /// WholeNumbers here makes the task multiply each dataset percent by 1000 to get the
        /// target.
        /// </summary>
        public EFMatNumberLineDatasetItem.NumberSetLabel numberSetLabel;
        
        // Trial
        public float cueTime = 1.0f;
        
        // ITaskTimingConfigSource
        public ITaskTimingConfig TimingConfig { get; set; }

        // IEFMatHasLoggingMeta
        public EFMat.EFMatLoggingMeta LoggingMeta { get; set; }

        public EFMatNumberLineTaskConfig()
        {
        }
    }
}
