using Algorithm.AdaptiveDifficultyAlgorithm;
using Algorithm.IndexSelector;
using SimpleStimulusResponse.Task.DataSource.DataAccessor;

namespace SimpleStimulusResponse.Task.DataSource
{

/// <summary>
/// Data source configuration objectfor the SSR Task.
/// Container class that configures a SimpleStimulusResponseTaskDataSource
/// </summary>
public class SimpleStimulusResponseTaskDataSourceConfig : TaskPattern.ITaskDataSourceConfig
{
    /// <summary>
    /// Shared by the practice and assessment datasets.
    /// </summary>
    public IAdaptiveDifficultyAlgorithm adaptiveDifficultyAlgorithm;
    public IIndexSelector trialIndexSelector;
    public ISimpleStimulusResponseVersionDataAccessor practiceDataAccessor;
    public ISimpleStimulusResponseVersionDataAccessor assessmentDataAccessor;

    /// <summary>
    /// When false, practiceDataAccessor is ignored and no "practice" dataset is created.
    /// </summary>
    public bool UsePractice;
}
}
