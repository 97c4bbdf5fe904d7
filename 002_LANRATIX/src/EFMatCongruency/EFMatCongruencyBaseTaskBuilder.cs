/*
 * Supplies the congruency-specific parts to the shared EFMat task builder. Each Use override
 * returns a new instance of this namespace's task, task view, trial, stimulus view, responder and
 * response view, or the general TaskPattern loggers and accumulator. The view-element and
 * item-configurator hooks return null. BaseBuilder extends the base builder by choosing the simple
 * sequence algorithm, which EFMatCongruencyTask depends on when it advances trials. The typed
 * accessors only recast base properties.
 */
using EFMat;

namespace EFMatCongruency
{
///<summary>
/// Base task builder for EFMat Congruency tasks
///</summary>
public class EFMatCongruencyBaseTaskBuilder : EFMatTaskBuilder
{
    /// <summary>
    /// Reference to the task config with the appropriate type.
    /// </summary>
    protected EFMatCongruencyTaskConfig _taskConfig
    {
        // The as cast yields null instead of throwing when TaskConfig is null or another config
        // type, so callers must check before reading fields.
        get { return TaskConfig as EFMatCongruencyTaskConfig; }
    }

    /// <summary>
    /// Reference to the view elements with the appropriate type.
    /// </summary>
    protected EFMatCongruencyTaskControllerViewElements _viewElements
    {
        get { return ViewElements as EFMatCongruencyTaskControllerViewElements; }
    }

    /// <summary>
    /// Reference to the data source with the appropriate type.
    /// </summary>
    protected EFMatCongruencyDataSource _dataSource
    {
        get { return DataSource as EFMatCongruencyDataSource; }
    }
    protected override TaskPattern.GeneralTaskBuilder BaseBuilder()
    {
        TaskPattern.GeneralTaskBuilder builder = base.BaseBuilder();

        // EFMatCongruencyTask.NextTrial casts each algorithm value to SimpleSequenceAlgorithmValue
        // and reads SequenceIndex, so a different algorithm here would make that cast null and
        // fail.
        builder.SetAlgorithm(UseSimpleSequenceAlgorithm());

        return builder;
    }
    //----------------------------
    // Use Task
    protected override TaskPattern.GeneralTask UseTask()
    {
        return new EFMatCongruencyTask();
    }
    //----------------------------
    // Use Task View
    protected override TaskPattern.GeneralTaskView UseTaskView()
    {
        return new EFMatCongruencyTaskView();
    }

    protected override TaskPattern.ITaskViewElements UseTaskViewElements()
    {
        return null;
    }

    //----------------------------
    // Use Trial
    protected override TaskPattern.GeneralTaskTrial UseTrial()
    {
        return new EFMatCongruencyTaskTrial();
    }

    //----------------------------
    // Use Stimlulus
    protected override TaskPattern.GeneralTaskView UseStimulusView()
    {
        return new EFMatCongruencyStimulusView();
    }

    protected override TaskPattern.ITaskViewElements UseStimulusViewElements()
    {
        return null;
    }

    //----------------------------
    // ResponsePatterns

    protected override TaskPattern.GeneralTaskResponder UseResponder()
    {
        return new EFMatCongruencyResponder();
    }

    protected override TaskPattern.GeneralTaskResponseView UseResponseView()
    {
        return new EFMatCongruencyResponseView();
    }

    protected override TaskPattern.ITaskViewElements UseResponseViewElements()
    {
        return null;
    }


    //----------------------------
    // Loggers
    protected override TaskPattern.GeneralTaskTrialLogger UseTrialLogger()
    {
        return new TaskPattern.GeneralTaskTrialLogger();
    }
    protected override TaskPattern.GeneralTaskSummaryLogger UseSummaryLogger()
    {
        return new TaskPattern.GeneralTaskSummaryLogger();
    }
    //----------------------------
    // Accumulator
    protected override TaskPattern.GeneralTaskAccumulator UseAccumulator()
    {
        return new TaskPattern.GeneralTaskAccumulator();
    }
    //----------------------------
    // Dataset
    protected virtual EFMatCongruencyDataset UseDataset(EFMatCongruencyDataSource dataSource)
    {
        // The data source argument is not read, and no dataset is produced unless a subclass
        // overrides this.
        return null;
    }
    //----------------------------
    // Item Configurator
    protected override TaskPattern.ITaskItemConfigurator UseItemConfigurator()
    {
        return null;
    }

    protected override TaskPattern.ITaskItemConfiguratorConfig UseTaskItemConfiguratorConfig()
    {
        return null;
    }

    /// <summary>
    /// stimTypeKey is not read, so every key yields the same fresh configurator, whose Config stays
    /// null until Configure is called.
    /// </summary>
    protected virtual EFMatCongruencyItemConfigurator ItemConfiguratorWithKey(string stimTypeKey)
    {
        return new EFMatCongruencyItemConfigurator();
    }

    protected virtual EFMatCongruencyItemConfiguratorConfig ItemConfiguratorConfig(EFMatCongruencyDataset dataset)
    {
        // The dataset is wrapped in the config type that EFMatCongruencyItemConfigurator.Configure
        // casts back to; it may be null, since UseDataset returns null here.
        EFMatCongruencyItemConfiguratorConfig config = new EFMatCongruencyItemConfiguratorConfig()
        {
            dataset = dataset,
        };
        return config;
    }
}
}
