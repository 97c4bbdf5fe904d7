/*
 * Settings for the fluency task: which phases run, data sources, answer-sum ranges, block sizes,
 * keypad side and durations. It also holds logging meta and timing config, both set through
 * properties.
 */
using TaskPattern;
using TaskLudens;
using EFMat;

namespace EFMatFluency
{
  public class EFMatFluencyTaskConfig : ITaskConfig, ITaskTimingConfigSource, IEFMatHasLoggingMeta
  {
    public enum FluencyDatasetList
    {
      QM,
      WJ,
      MAX
    }
    public enum KeypadType
    {
      Left,
      Right
    }

    public bool taskOnly;
    public bool showTimer;
    public bool enableTutorial = true;
    public bool enablePractice = true;
    public bool enableRemedial = true;
    public bool enableAssessment = true;
    public EFMatFluencyDataSource dataSource;
    /// <summary>
    /// Default sum ranges are 6 to 10 for the first set and 11 to 14 for the second.
    /// </summary>
    public int minSumFirstSet = 6;
    public int maxSumFirstSet = 10;
    public int minSumSecondSet = 11;
    public int maxSumSecondSet = 14;
    public EFMatFluencyDataset dataset;
    public EFMatFluencyStimulusSet stimulusSet;
    public EFMatFluencyTaskConfig.FluencyDatasetList datasetList;
    public int numTrialsPerPracticeBlock = 6;
    public int numTrialsPerBlock = 21;
    public bool usingRemedial;
    public int practiceErrorsForRemedial;
    public EFMatFluencyTaskConfig.KeypadType keypadType;
    /// <summary>
    /// The task copies this into each trial's stimulus config.
    /// </summary>
    public float cueTime = 1.0f;

    public float stimPrepDuration = 1f;
    public float cueDuration = 3f;
    public float highlightDuration = 1f;

    public double durationPerSet = 180.0;

    public bool randomSetFirst;

    public EFMatLoggingMeta LoggingMeta { get; set; }

    /// <summary>
    /// The task casts this to EFMatFluencyTimingConfig to read itiTime and to build view configs.
    /// </summary>
    public ITaskTimingConfig TimingConfig { get; set; }
  }
}
