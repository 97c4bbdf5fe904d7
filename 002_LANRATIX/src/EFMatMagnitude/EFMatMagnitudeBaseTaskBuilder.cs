/*
 * Supplies the magnitude-specific parts (task, views, responder, loggers, accumulator and item
 * configurator) to the comparison task builder. Each phase builder in this namespace derives from
 * it and overrides the hooks it needs. The view-element hooks return null here, so a subclass must
 * override them wherever its views need elements.
 */
using UnityEngine;
using UnityEngine.UI;
using EFMat;
using TaskPattern;
using EFMatComparison;

namespace EFMatMagnitude
{
    public class EFMatMagnitudeBaseTaskBuilder : EFMatComparisonBaseTaskBuilder
    {
        protected override GeneralTask UseTask()
        {
            return new EFMatMagnitudeTask();
        }

        protected override GeneralTaskView UseTaskView()
        {
            return new EFMatMagnitudeTaskView();
        }
        protected override ITaskViewElements UseTaskViewElements()
        {
            return null;
        }
        protected override GeneralTaskView UseStimulusView()
        {
            return new EFMatMagnitudeStimulusView();
        }
        protected override ITaskViewElements UseStimulusViewElements()
        {
            return null;
        }
        protected override GeneralTaskResponder UseResponder()
        {
            return new EFMatMagnitudeResponder();
        }
        protected override GeneralTaskResponseView UseResponseView()
        {
            return new EFMatMagnitudeResponseView();
        }
        protected override ITaskViewElements UseResponseViewElements()
        {
            return null;
        }
        /// <summary>
        /// The as-cast leaves timingConfig null when no timing config is passed or when it is not
        /// an EFMatComparisonTimingConfig.
        /// </summary>
        protected override GeneralTaskResponderConfig UseResponderConfig(ITaskTimingConfig timingConfig = null)
        {
            return new EFMatMagnitudeResponderConfig
            {
                timingConfig = timingConfig as EFMatComparisonTimingConfig
            };
        }
        protected override GeneralTaskTrialLogger UseTrialLogger()
        {
            return new EFMatMagnitudeTrialLogger();
        }
        protected override GeneralTaskSummaryLogger UseSummaryLogger()
        {
            return new EFMatMagnitudeSummaryLogger();
        }

        protected override GeneralTaskAccumulator UseAccumulator()
        {
            return new EFMatMagnitudeAccumulator();
        }

        /// <summary>
        /// stimTypeKey is not read; every key yields a new magnitude configurator.
        /// </summary>
        protected override EFMatComparisonItemConfigurator ItemConfiguratorWithKey(string stimTypeKey)
        {
            return new EFMatMagnitudeItemConfigurator();
        }
        /// <summary>
        /// Wraps the dataset unchanged; the assessment builder passes the same dataset it stored in
        /// the task config.
        /// </summary>
        protected override EFMatComparisonItemConfiguratorConfig ItemConfiguratorConfig(EFMatComparisonDataset dataset)
        {
            return new EFMatComparisonItemConfiguratorConfig
            {
                dataset = dataset
            };
        }
        /// <summary>
        /// Only WholeNumbers gets the whole-number mock trial; Fractions, Fractions1 to Fractions3
        /// and any other label get the fraction one.
        /// </summary>
        protected virtual EFMatMagnitudeMockTrialViewConfig.MockTrialType UseMockTrialType()
        {
            if (_taskConfig.numberSetLabel == EFMatComparisonDatasetItem.NumberSetLabel.WholeNumbers)
            {
                return EFMatMagnitudeMockTrialViewConfig.MockTrialType.Whole;
            }
            return EFMatMagnitudeMockTrialViewConfig.MockTrialType.Fractions;
        }
    }
}
