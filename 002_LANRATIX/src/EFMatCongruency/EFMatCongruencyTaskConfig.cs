/*
 * Settings holder for one congruency task that also supplies logging meta and a timing config. Of
 * these settings, EFMatCongruencyTask reads TimingConfig and cueTime: it builds per-trial view
 * configs from them and times the inter-trial pause.
 */
using Logging;
using TaskPattern;
using RALNOFEN.Audio.Music;
using EFMat;
namespace EFMatCongruency
{
public class EFMatCongruencyTaskConfig : ITaskConfig, IEFMatHasLoggingMeta, ITaskTimingConfigSource
{
    public bool taskOnly;
    
    public EFMatCongruencyDataSource dataSource;
    public EFMatCongruencyDataset dataset;
    public EFMat.EFMatCongruencyStimulusSet stimulusSet;

    /// <summary>
    /// The pretask time.
    /// </summary>
    public double preTaskTime;

    /// <summary>
    /// The enable flags all default to true, while the set and round counts without initialisers
    /// start at 0.
    /// </summary>
    public bool enableTargetTutorial = true;
    public bool enableTargetPractice = true;
    public bool enableTargetRemedial = true;
    public bool enableTargetAssessment = true;

    public bool enableNonTargetTutorial = true;
    public bool enableNonTargetPractice = true;
    public bool enableNonTargetRemedial = true;
    public bool enableNonTargetAssessment = true;
    
    public bool enableMixedTutorial = true;
    public bool enableMixedPractice = true;
    public bool enableMixedRemedial = true;
    public int mixedAssessmentSets;

    public int colorAssessmentSets;
    public int shapeAssessmentSets;

    public bool enableTutorial = true;
    public bool enablePractice = true;
    public bool enableRemedial = true;


    public bool showEndingScore;
    public string showEndingScoreKey;

    public int numPracticeRoundsEachSide;
    public int numPracticeMinCorrect;
    public int numTrainingRoundsEachSide;
    
    public int numMixedPracticeLeftTargetRounds;
    public int numMixedPracticeRightTargetRounds;
    public int numMixedPracticeLeftNonTargetRounds;
    public int numMixedPracticeRightNonTargetRounds;
    public int numMixedPracticeMinCorrect;

    public int numMixedLeftTargetRounds;
    public int numMixedRightTargetRounds;
    public int numMixedLeftNonTargetRounds;
    public int numMixedRightNonTargetRounds;

    /// <summary>
    /// Copied into each trial's stimulus view config by EFMatCongruencyTask.NextStimulusViewConfig.
    /// </summary>
    public float cueTime = 0.5f;

    public int practiceRoundsPerStim = 1;
    public int assessmentRoundsPerStim = 16;

    public bool usingJitter = true;
    public double jitterAmount = 0.4;
    
    
    /// <summary>
    /// Defaults to Shapes (value 0, alias Silhouettes).
    /// </summary>
    public EFMatCongruencyDatasetItem.StimType stimType;

    public EFMat.EFMatLoggingMeta LoggingMeta { get; set; }
    public bool skipEndScreen = true;

    /// <summary>
    /// Number of errors that triggers remedial remind for practice
    /// </summary>
    public int practiceErrorsForRemedial;
    /// <summary>
    /// Number of errors that triggers remedial remind for mixed practice
    /// </summary>
    public int mixedPracticeErrorsForRemedial;

    public bool usingRemedial;


    /// <summary>
    /// The task casts this to EFMatCongruencyTimingConfig; any other implementation leaves the view
    /// configs' timingConfig null and makes the pretrial wait fall back to 0.5 seconds.
    /// </summary>
    public TaskPattern.ITaskTimingConfig TimingConfig { get; set; }
}
}
