/*
 * Builds the single assessment task of the Corsi distractor. It starts from the inherited base
 * builder, binds the shared data source, its "assessment" dataset and the "distractor" stimulus
 * set into the task config, then attaches a fresh item configurator and a config holding that
 * dataset before building. The task has no intro activity, intro view or intro elements.
 */
using TaskPattern;
using EFMatCongruency;

namespace EFMatCorsiDistractor
{
	/// <summary>
	/// A builder that creates the Task, its ItemConfigurator, and its Responder.
	/// </summary>
	public class EFMatCorsiDistractorAssessmentTaskBuilder : EFMatCorsiDistractorBaseTaskBuilder
	{
		public override ITask BuildTask()
		{
			var builder = BaseBuilder();

			// The data source must be in the task config before UseDataset reads it on the next
			// line.
			_taskConfig.dataSource = _dataSource;
			_taskConfig.dataset = UseDataset(_taskConfig.dataSource);
			var key = "distractor";
			_taskConfig.stimulusSet = _dataSource.StimulusSetWithKey(key);

			builder.SetTaskConfig(_taskConfig);

			var stimTypeKey = "";
			// The empty key does not pick anything: the base builder's ItemConfiguratorWithKey
			// returns a new EFMatCorsiDistractorItemConfigurator for any key.
			EFMatCongruencyItemConfigurator itemConfigurator = ItemConfiguratorWithKey(stimTypeKey);
			EFMatCongruencyItemConfiguratorConfig itemConfiguratorConfig = ItemConfiguratorConfig(_taskConfig.dataset);
			builder.SetItemConfigurator(itemConfigurator);
			builder.SetItemConfiguratorConfig(itemConfiguratorConfig);

			return builder.Build(BuilderConfig);
		}

		/// <summary>
		/// "assessment" is the only key EFMatCorsiDistractorDataSource registers, and its
		/// dictionary lookup throws KeyNotFoundException for any other key.
		/// </summary>
		protected override EFMatCongruencyDataset UseDataset(EFMatCongruencyDataSource dataSource)
		{
			return dataSource.DatasetWithKey("assessment");
		}

		protected override ITaskViewElements UseTaskViewElements()
		{
			return _viewElements.taskViewElements;
		}

		protected override ITaskViewElements UseStimulusViewElements()
		{
			return _viewElements.taskViewElements.stimulusViewElements;
		}

		protected override ITaskViewElements UseResponseViewElements()
		{
			return _viewElements.taskViewElements.responseViewElements;
		}

		protected override ITaskActivity UseTaskIntro()
		{
			return null;
		}

		protected override ITaskActivityConfig UseTaskIntroConfig()
		{
			return null;
		}

		protected override ITaskView UseTaskIntroView()
		{
			return null;
		}

		protected override ITaskViewElements UseTaskIntroViewElements()
		{
			return null;
		}
	}
}
