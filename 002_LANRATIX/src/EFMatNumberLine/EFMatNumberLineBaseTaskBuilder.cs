/*
 * Base builder for the number line stages. It narrows the inherited TaskConfig, ViewElements and
 * DataSource to number-line types through casting properties, and installs a simple sequence
 * algorithm on the inherited builder. It supplies the number-line task, task view, trial, stimulus
 * view, responder, response view, loggers and accumulator. The view element, dataset, item
 * configurator and item configurator config hooks return null here; the stage builders override
 * the element and dataset hooks. ItemConfiguratorConfig binds a chosen dataset into a new
 * configurator config for subclasses to hand to the builder.
 */
using EFMat;
using UnityEngine;

namespace EFMatNumberLine
{
    using TaskPattern;

    public class EFMatNumberLineBaseTaskBuilder : EFMatTaskBuilder
    {
        /// <summary>
        /// Each property is an as-cast, so it yields null rather than throwing when the inherited
        /// value has another type.
        /// </summary>
        protected EFMatNumberLineTaskConfig _taskConfig { get { return this.TaskConfig as EFMatNumberLineTaskConfig; } }
        protected EFMatNumberLineTaskControllerViewElements _viewElements { get { return this.ViewElements as EFMatNumberLineTaskControllerViewElements; } }
        protected EFMatNumberLineDataSource _dataSource { get { return this.DataSource as EFMatNumberLineDataSource; } }

        protected override GeneralTaskBuilder BaseBuilder()
        {
            var builder = base.BaseBuilder();
            // Only the algorithm object is installed here; each subclass supplies the sequence
            // length through SetAlgorithmConfig.
            builder.SetAlgorithm(this.UseSimpleSequenceAlgorithm());

            return builder;
        }

        protected override GeneralTask UseTask()
        {
            return new EFMatNumberLineTask();
        }

        protected override GeneralTaskView UseTaskView()
        {
            return new EFMatNumberLineTaskView();
        }

        /// <summary>
        /// includeProgess defaults to false, so the progress display appears only for a caller that
        /// passes true, as the assessment builder does.
        /// </summary>
        protected virtual EFMatNumberLineTaskViewConfig UseTaskViewConfig(bool includeProgess = false)
        {
            return new EFMatNumberLineTaskViewConfig
            {
                includeProgess = includeProgess
            };
        }

        protected override ITaskViewElements UseTaskViewElements()
        {
            return null;
        }

        protected override GeneralTaskTrial UseTrial()
        {
            return new EFMatNumberLineTaskTrial();
        }

        protected override GeneralTaskView UseStimulusView()
        {
            return new EFMatNumberLineStimulusView();
        }

        protected override ITaskViewElements UseStimulusViewElements()
        {
            return null;
        }

        protected override GeneralTaskResponder UseResponder()
        {
            return new EFMatNumberLineResponder();
        }

        protected override GeneralTaskResponseView UseResponseView()
        {
            return new EFMatNumberLineResponseView();
        }

        /// <summary>
        /// The as-cast leaves timingConfig null when the argument is null or is not an
        /// EFMatNumberlineTimingConfig.
        /// </summary>
        protected override GeneralTaskResponderConfig UseResponderConfig(ITaskTimingConfig timingConfig = null)
        {
            // here's where we can choose a narrower class of timing config for our specific responder.
            return new EFMatNumberLineResponderConfig
            {
                timingConfig = timingConfig as EFMatNumberlineTimingConfig
            };
        }

        protected override ITaskViewElements UseResponseViewElements()
        {
            return null;
        }

        protected override GeneralTaskTrialLogger UseTrialLogger()
        {
            return new EFMatNumberLineTrialLogger();
        }

        protected override GeneralTaskSummaryLogger UseSummaryLogger()
        {
            return new EFMatNumberLineSummaryLogger();
        }

        protected override GeneralTaskAccumulator UseAccumulator()
        {
            return new EFMatNumberLineAccumulator();
        }

        protected virtual EFMatNumberLineDataset UseDataset(EFMatNumberLineDataSource dataSource)
        {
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

        protected virtual EFMatNumberLineItemConfigurator ItemConfiguratorWithKey(string stimTypeKey)
        {
            return new EFMatNumberLineItemConfigurator();

        }

        /// <summary>
        /// The configurator gets the same dataset object whose Count the assessment builder uses as
        /// its sequence length.
        /// </summary>
        protected virtual EFMatNumberLineItemConfiguratorConfig ItemConfiguratorConfig(EFMatNumberLineDataset dataset)
        {
            return new EFMatNumberLineItemConfiguratorConfig
            {
                dataset = dataset
            };
        }
    }
}
