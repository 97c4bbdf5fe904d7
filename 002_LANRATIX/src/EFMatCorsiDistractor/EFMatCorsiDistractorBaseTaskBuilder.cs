/*
 * Supplies the distractor-specific parts that the distractor task builders share: the task, the
 * stimulus and response views, the responder and its config, the trial and summary loggers, the
 * accumulator and the item configurator. Each override returns a new instance, or null where a
 * part is not used, as for the task view, the stimulus view elements and the generic item
 * configurator and its config. The builder inherited from the congruency base gets an infinite
 * sequence algorithm.
 */
using TaskPattern;
using RALNOFEN.IO;
using RALNOFEN.Sequencing;
using EFMatCongruency;

namespace EFMatCorsiDistractor
{
	/// <summary>
	/// A base task builder.
	/// </summary>
	public class EFMatCorsiDistractorBaseTaskBuilder : EFMatCongruencyBaseTaskBuilder
	{
		protected override TaskPattern.GeneralTaskBuilder BaseBuilder()
		{
			var builder = base.BaseBuilder();

			//  a non-invasive repeating sequence algorithm.
			var algo = UseInfiniteSequenceAlgorithm();

			// This replaces any algorithm that base.BaseBuilder set, so the base call has to come
			// first.
			builder.SetAlgorithm(algo);
			return builder;
		}

		protected override TaskPattern.GeneralTask UseTask()
		{
			return new EFMatCorsiDistractorTask();
		}

		protected override TaskPattern.GeneralTaskView UseTaskView()
		{
			return null;
		}

		protected override TaskPattern.GeneralTaskView UseStimulusView()
		{
			return new EFMatCorsiDistractorStimulusView();
		}
		protected override TaskPattern.ITaskViewElements UseStimulusViewElements()
		{
			return null;
		}

		protected override TaskPattern.GeneralTaskResponder UseResponder()
		{
			return new EFMatCorsiDistractorResponder();
		}

		protected override TaskPattern.GeneralTaskResponseView UseResponseView()
		{
			return new EFMatCorsiDistractorResponseView();
		}

		protected override GeneralTaskResponderConfig UseResponderConfig(ITaskTimingConfig timingConfig = null)
		{
			// The 'as' cast leaves timingConfig null, without throwing, when the passed config is
			// missing or of another type.
			return new EFMatCorsiDistractorResponderConfig
			{
				timingConfig = timingConfig as EFMatCorsiDistractorTimingConfig,
			};
		}

		protected override TaskPattern.GeneralTaskTrialLogger UseTrialLogger()
		{
			return new EFMatCorsiDistractorTrialLogger();
		}

		protected override TaskPattern.GeneralTaskSummaryLogger UseSummaryLogger()
		{
			return new EFMatCorsiDistractorSummaryLogger();
		}

		protected override TaskPattern.GeneralTaskAccumulator UseAccumulator()
		{
			return new EFMatCorsiDistractorAccumulator();
		}

		/// <summary>
		/// Every stim type maps to "default".
		/// </summary>
		protected virtual string StimTypeToKey(EFMatCongruencyDatasetItem.StimType stimType)
		{
			return "default";
		}

		protected override ITaskItemConfigurator UseItemConfigurator()
		{
			return null;
		}

		protected override ITaskItemConfiguratorConfig UseTaskItemConfiguratorConfig()
		{
			return null;
		}

		/// <summary>
		/// The key is ignored, and each call yields a new configurator, so no two tasks share
		/// configurator state.
		/// </summary>
		protected override EFMatCongruencyItemConfigurator ItemConfiguratorWithKey(string stimTypeKey)
		{
			return new EFMatCorsiDistractorItemConfigurator();
		}

		/// <summary>
		/// The config carries only the dataset, from which the configurator later draws trials.
		/// </summary>
		protected override EFMatCongruencyItemConfiguratorConfig ItemConfiguratorConfig(EFMatCongruencyDataset dataset)
		{
			return new EFMatCongruencyItemConfiguratorConfig
			{
				dataset = dataset
			};
		}
	}
}
