/*
 * Fills the comparison base builder's factory hooks with Stroop types, so each call returns a new
 * Stroop task, view, responder, logger, accumulator or item configurator. The stimulus view
 * elements hook returns null here, and the assessment builder overrides it.
 */
using UnityEngine;

namespace EFMatStroop {
    public class EFMatStroopBaseTaskBuilder : EFMatComparison.EFMatComparisonBaseTaskBuilder {

		override protected TaskPattern.GeneralTask UseTask() {
			return new EFMatStroopTask ();
		}
		override protected TaskPattern.GeneralTaskView UseTaskView() {
			return new EFMatStroopTaskView ();
		}
		override protected TaskPattern.GeneralTaskView UseStimulusView() {
			return new EFMatStroopStimulusView ();
		}
		override protected TaskPattern.ITaskViewElements UseStimulusViewElements() {
			return null;
		}
        override protected TaskPattern.GeneralTaskResponder UseResponder() {
            return new EFMatStroopResponder ();
        }
        /// <summary>
        /// The as cast yields null when the timing config is missing or is not an
        /// EFMatComparisonTimingConfig, so the responder config then carries no timing config
        /// instead of throwing.
        /// </summary>
        override protected TaskPattern.GeneralTaskResponderConfig UseResponderConfig(TaskPattern.ITaskTimingConfig timingConfig = null) {
            EFMatStroopResponderConfig conf = new EFMatStroopResponderConfig ();
			conf.timingConfig = timingConfig as EFMatComparison.EFMatComparisonTimingConfig;
            return conf;
        }
        override protected TaskPattern.GeneralTaskResponseView UseResponseView() {
            return new EFMatStroopResponseView ();
        }
        override protected TaskPattern.GeneralTaskTrialLogger UseTrialLogger() {
            return new EFMatStroopTrialLogger ();
        }
        override protected TaskPattern.GeneralTaskSummaryLogger UseSummaryLogger() {
            return new EFMatStroopSummaryLogger ();
        }
        override protected TaskPattern.GeneralTaskAccumulator UseAccumulator() {
            return new EFMatStroopAccumulator ();
        }

        /// <summary>
        /// The key is not consulted, and every key yields a Stroop item configurator.
        /// </summary>
        override protected EFMatComparison.EFMatComparisonItemConfigurator ItemConfiguratorWithKey(string stimTypeKey) {
            return new EFMatStroopItemConfigurator ();
        }
        override protected EFMatComparison.EFMatComparisonItemConfiguratorConfig ItemConfiguratorConfig(EFMatComparison.EFMatComparisonDataset dataset) {
            EFMatStroopItemConfiguratorConfig conf = new EFMatStroopItemConfiguratorConfig ();
            conf.dataset = dataset;
			// Six image slots per item, fixed whatever the dataset holds.
			conf.imageSlotCount = 6;
			return conf;
        }
    }
}
