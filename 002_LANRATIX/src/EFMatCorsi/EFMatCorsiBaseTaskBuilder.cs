/*
 * Shared base for the Corsi task builders. It adds an infinite sequence algorithm to the builder
 * from EFMatTaskBuilder and maps each factory hook to its Corsi type: task, task and stimulus
 * views, trial, responder and response view, loggers and accumulator. Hooks for view elements, the
 * dataset and the item configurator return null here and are left to subclasses. Those subclasses
 * supply the configurator through ItemConfiguratorWithKey and ItemConfiguratorConfig.
 */
using EFMat;
using TaskPattern;
using FocusResponse;

namespace EFMatCorsi
{
    public class EFMatCorsiBaseTaskBuilder : EFMatTaskBuilder
    {
        /// <summary>
        /// These casts give null when the assigned object is of another type, so subclass code
        /// reading their members then throws.
        /// </summary>
        protected EFMatCorsiTaskConfig _taskConfig { get { return TaskConfig as EFMatCorsiTaskConfig; } }
        protected EFMatCorsiTaskControllerViewElements _viewElements { get { return ViewElements as EFMatCorsiTaskControllerViewElements; } }
        protected EFMatCorsiDataSource _dataSource { get { return DataSource as EFMatCorsiDataSource; } }

        protected override GeneralTaskBuilder BaseBuilder()
        {
            GeneralTaskBuilder builder = base.BaseBuilder();
            // Every builder deriving from this class that calls BaseBuilder gets this algorithm;
            // the splash builder adds an algorithm config on top.
            builder.SetAlgorithm(UseInfiniteSequenceAlgorithm());
            return builder;
        }

        // -- protected methods --
        protected override GeneralTask UseTask()
        {
            return new EFMatCorsiTask();
        }

        protected override GeneralTaskView UseTaskView()
        {
            return new EFMatCorsiTaskView();
        }

        protected override ITaskViewElements UseTaskViewElements()
        {
            return null;
        }

        protected override GeneralTaskTrial UseTrial()
        {
            return new EFMatCorsiTaskTrial();
        }

        protected override GeneralTaskView UseStimulusView()
        {
            return new EFMatCorsiStimulusView();
        }

        protected override ITaskViewElements UseStimulusViewElements()
        {
            return null;
        }

        protected override GeneralTaskResponder UseResponder()
        {
            return new EFMatCorsiResponder();
        }

        protected override GeneralTaskResponseView UseResponseView()
        {
            return new EFMatCorsiResponseView();
        }

        protected override GeneralTaskResponderConfig UseResponderConfig(ITaskTimingConfig timingConfig = null)
        {
            EFMatCorsiResponderConfig responderConfig = new EFMatCorsiResponderConfig();
            // The timing config is kept only when it is an EFMatCorsiTimingConfig; any other type,
            // or none, leaves it null.
            responderConfig.timingConfig = timingConfig as EFMatCorsiTimingConfig;
            return responderConfig;
        }

        protected override ITaskViewElements UseResponseViewElements()
        {
            return null;
        }

        protected override GeneralTaskTrialLogger UseTrialLogger()
        {
            return new EFMatCorsiTrialLogger();
        }

        protected override GeneralTaskSummaryLogger UseSummaryLogger()
        {
            return new EFMatCorsiSummaryLogger();
        }

        protected override GeneralTaskAccumulator UseAccumulator()
        {
            return new EFMatCorsiAccumulator();
        }

        // NOTE: override in child classes where appropriate
        protected virtual EFMatCorsiDataset UseDataset(EFMatCorsiDataSource dataSource)
        {
            // Null unless overridden; the assessment, practice and remedial builders return
            // datasets by key.
            return null;
        }

        protected override ITaskItemConfigurator UseItemConfigurator()
        {
            return null;
        }

        protected override ITaskItemConfiguratorConfig UseTaskItemConfiguratorConfig()
        {
            return null;
        }

        protected virtual EFMatCorsiItemConfigurator ItemConfiguratorWithKey(string stimTypeKey)
        {
            // The key is not used; every key yields a new configurator.
            return new EFMatCorsiItemConfigurator();
        }

        protected virtual EFMatCorsiItemConfiguratorConfig ItemConfiguratorConfig(EFMatCorsiDataset dataset)
        {
            EFMatCorsiItemConfiguratorConfig config = new EFMatCorsiItemConfiguratorConfig();
            // The configurator config only carries the dataset, so a null dataset is passed
            // through as is.
            config.dataset = dataset;
            return config;
        }
    }
}
