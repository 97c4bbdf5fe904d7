/*
 * Supplies the fluency-specific parts that the practice and assessment stages share: task, trial,
 * stimulus and response views, responder, trial and summary loggers, accumulator and item
 * configurator, all layered over the EFMat builder. The protected properties downcast the parent's
 * generic TaskConfig, ViewElements and DataSource with `as`, so a value of another type reads as
 * null. BaseBuilder adds a simple sequence algorithm and a task view config to the parent's
 * builder. Stage builders call it first, then add the dataset, the item configurator and the
 * algorithm config. The hooks that return null here (view elements, dataset, item configurators)
 * are overridden by those stage builders.
 */
namespace EFMatFluency
{
    public class EFMatFluencyBaseTaskBuilder : EFMat.EFMatTaskBuilder
    {
        protected EFMatFluencyTaskConfig _taskConfig { get { return TaskConfig as EFMatFluencyTaskConfig; } }
        /// <summary>
        /// This getter goes through _taskConfig, so it throws if TaskConfig is not a fluency task
        /// config.
        /// </summary>
        protected EFMatFluencyTimingConfig _timingConfig { get { return _taskConfig.TimingConfig as EFMatFluencyTimingConfig; } }
        protected EFMatFluencyTaskControllerViewElements _viewElements { get { return ViewElements as EFMatFluencyTaskControllerViewElements; } }

        protected EFMatFluencyDataSource _dataSource { get { return DataSource as EFMatFluencyDataSource; } }

        protected override TaskPattern.GeneralTaskBuilder BaseBuilder()
        {
            var builder = base.BaseBuilder();
            builder.SetAlgorithm(UseSimpleSequenceAlgorithm());
            // UseTaskViewConfig is virtual, so a stage's override runs here: practice hides the
            // timer, and assessment copies showTimer from the task config.
            builder.SetTaskViewConfig(UseTaskViewConfig());
            return builder;
        }

        protected override TaskPattern.GeneralTask UseTask()
        {
            return new EFMatFluencyTask();
        }

        protected override TaskPattern.GeneralTaskView UseTaskView()
        {
            return new EFMatFluencyTaskView();
        }

        protected virtual void ChangeTaskConfig() { }

        protected virtual EFMatFluencyTaskViewConfig UseTaskViewConfig()
        {
            // This default always shows the timer and takes the assessment timer from the timing
            // config.
            return new EFMatFluencyTaskViewConfig()
            {
                showTimer = true,
                assessmentTimer = _timingConfig.assessmentTimer
            };
        }

        protected override TaskPattern.ITaskViewElements UseTaskViewElements()
        {
            return null;
        }

        /* Trial */

        protected override TaskPattern.GeneralTaskTrial UseTrial()
        {
            return new EFMatFluencyTaskTrial();
        }

        protected override TaskPattern.GeneralTaskView UseStimulusView()
        {
            return new EFMatFluencyStimulusView();
        }

        protected override TaskPattern.ITaskViewElements UseStimulusViewElements()
        {
            return null;
        }

        protected override TaskPattern.GeneralTaskResponder UseResponder()
        {
            return new EFMatFluencyResponder();
        }

        protected override TaskPattern.GeneralTaskResponseView UseResponseView()
        {
            return new EFMatFluencyResponseView();
        }

        protected override TaskPattern.ITaskViewElements UseResponseViewElements()
        {
            return null;
        }

        protected override TaskPattern.GeneralTaskTrialLogger UseTrialLogger()
        {
            return new EFMatFluencyTrialLogger();
        }

        protected override TaskPattern.GeneralTaskSummaryLogger UseSummaryLogger()
        {
            return new EFMatFluencySummaryLogger();
        }

        protected override TaskPattern.GeneralTaskResponderConfig UseResponderConfig(TaskPattern.ITaskTimingConfig timingConfig = null)
        {
            // The `as` cast stores null in the responder config if the timing config is not a
            // fluency timing config, and also when none is passed.
            return new EFMatFluencyResponderConfig()
            {
                timingConfig = timingConfig as EFMatFluencyTimingConfig
            };
        }

        protected override TaskPattern.GeneralTaskAccumulator UseAccumulator()
        {
            return new EFMatFluencyAccumulator();
        }

        /* Data/Items */

        protected virtual EFMatFluencyDataset UseDataset(EFMatFluencyDataSource dataSource) { return null; }

        /// <summary>
        /// Returns null here because the fluency stages set their configurator through
        /// ItemConfiguratorWithKey in their BaseBuilder overrides.
        /// </summary>
        protected override TaskPattern.ITaskItemConfigurator UseItemConfigurator() { return null; }
        protected override TaskPattern.ITaskItemConfiguratorConfig UseTaskItemConfiguratorConfig() { return null; }

        /// <summary>
        /// The key is ignored; every call returns a new configurator.
        /// </summary>
        protected virtual EFMatFluencyItemConfigurator ItemConfiguratorWithKey(string stimTypeKey)
        {
            return new EFMatFluencyItemConfigurator();
        }

        protected virtual EFMatFluencyItemConfiguratorConfig ItemConfiguratorConfig(EFMatFluencyDataset dataset)
        {
            // The dataset is passed through unchanged, including a null one.
            return new EFMatFluencyItemConfiguratorConfig()
            {
                dataset = dataset
            };
        }
    }
}
