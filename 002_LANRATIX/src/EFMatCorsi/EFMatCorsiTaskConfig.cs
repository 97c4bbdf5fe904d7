/*
 * Plain settings object for a Corsi run. It holds the data source and dataset, stimulus set, phase
 * switches, cue and slide timings, the difficulty algorithm and the instruction timing.
 * EFMatCorsiTask reads the dataset, stimulusSet, isComplex, the cue and slide values, stimType,
 * TimingConfig and LoggingMeta.
 */
using Algorithm.AdaptiveDifficultyAlgorithm;
using RALNOFEN.SequenceType;
using UnityEngine;

namespace EFMatCorsi
{
    public class EFMatCorsiTaskConfig : TaskPattern.ITaskConfig, TaskPattern.ITaskTimingConfigSource, EFMat.IEFMatHasLoggingMeta
    {
        public EFMat.EFMatLoggingMeta LoggingMeta { get; set; }
        /// <summary>
        /// The task casts this to EFMatCorsiTimingConfig. Any other type leaves timingConfig null
        /// in the view configs.
        /// </summary>
        public TaskPattern.ITaskTimingConfig TimingConfig { get; set; }

        public bool taskOnly;
        public EFMatCorsiDataSource dataSource;
        public EFMatCorsiDataset dataset;
        public EFMatCorsiStimulusSet stimulusSet;
        public bool enableTutorial = true;
        public bool enablePractice = true;
        public bool enableRemedial = true;
        /// <summary>
        /// When true, the task registers itself as the stimulus view's sequence delegate, so
        /// presentation can pause after each item.
        /// </summary>
        public bool isComplex;
        public float cueTime = 1;
        public float betweenCueTime = .5f;
        public float slideUpDuration = .33f;
        public float slideDownDuration = .33f;
        public EFMatCorsiDatasetItem.StimType stimType;
        /// <summary>
        /// Assigned by whoever builds the config. Nothing here creates it.
        /// </summary>
        public IAdaptiveDifficultyAlgorithm difficultyAlgorithm;
        public int numTrials = 5;
        public float waitAboveTime = 1.0f;
        public float iTIDelay = 1f;
        public float selectionTime = 10f;
        public float betweenCueDelay = .5f;

        public float distractorTimeLimit = 5f;

        //controls for instruction time
        /// <summary>
        /// Default amount of time instruction time is presented
        /// </summary>
        public float defaultInstructionsTime = 5;

        /// <summary>
        /// Amount of time we add to instruction time when the text is too long
        /// </summary>
        public float longInstructionsBonusTime = 5;

        public ISequencesType sequencesType;
        public bool usingRemedial;
        public int practiceErrorsForRemedial;
    }
}
