/*
 * Assembles an EFMat task as a template method. BaseBuilder fills a GeneralTaskBuilder in a fixed
 * order using overridable Use hooks: task, view, intro, outro, trial, stimulus view, responder,
 * response view, loggers and accumulator. BuildTask then builds it with BuilderConfig. The
 * defaults give general TaskPattern parts, null view elements, no intro or outro, and EFMat
 * loggers and accumulator. A subclass changes one part by overriding its hook rather than
 * rewriting the assembly.
 */
using TaskPattern;
using UnityEngine;

namespace EFMat {
	public class EFMatTaskBuilder {
		public ITaskDataSource DataSource { get; set; }
		public ITaskConfig TaskConfig { get; set; }
		public ITaskViewElements ViewElements { get; set; }
		public ITaskBuilderConfig BuilderConfig { get; set; }
		
		public virtual ITask BuildTask() {
			// BuilderConfig is passed through unchanged; if it is unset, null reaches Build.
			return BaseBuilder().Build(BuilderConfig);
		}

		/// <summary>
		/// A new GeneralTaskBuilder is created on every call, so each BuildTask produces
		/// independent parts.
		/// </summary>
		protected virtual GeneralTaskBuilder BaseBuilder() {
			GeneralTaskBuilder builder = new GeneralTaskBuilder();

			builder.SetTask(UseTask());
			builder.SetTaskView(UseTaskView());
			builder.SetTaskViewElements(UseTaskViewElements());
			AddTaskIntro(builder);
			AddTaskOuter(builder);
			builder.SetTrial(UseTrial());
			builder.SetStimulusView(UseStimulusView());
			builder.SetStimulusViewElements(UseStimulusViewElements());

			builder.SetResponder(UseResponder());
			// The timing config comes from TaskConfig only when it implements
			// ITaskTimingConfigSource; otherwise the responder receives no timing config.
			ITaskTimingConfig timingConfig = TaskConfig is ITaskTimingConfigSource ? ((ITaskTimingConfigSource)TaskConfig).TimingConfig : null;
			builder.SetResponderConfig(UseResponderConfig(timingConfig));

			builder.SetResponseView(UseResponseView());
			builder.SetResponseViewElements(UseResponseViewElements());

			builder.SetTrialLogger(UseTrialLogger());
			builder.SetSummaryLogger(UseSummaryLogger());
			builder.SetAccumulator(UseAccumulator());

			return builder;
		}

		/// <summary>
		/// The intro is always set, even when null; its config, view and elements are added only
		/// when an intro exists.
		/// </summary>
		protected virtual void AddTaskIntro(GeneralTaskBuilder builder) {
			ITaskActivity taskIntro = UseTaskIntro();
			builder.SetTaskIntro(taskIntro);
			if (taskIntro == null) { return; }

			builder.SetTaskIntroConfig(UseTaskIntroConfig());
			builder.SetTaskIntroView(UseTaskIntroView());
			builder.SetTaskIntroViewConfig(UseTaskIntroViewConfig());
			builder.SetTaskIntroViewElements(UseTaskIntroViewElements());
		}

		/// <summary>
		/// Follows the same rule as the intro: with no outro, only the null outro is set and its
		/// other parts are skipped.
		/// </summary>
		protected virtual void AddTaskOuter(GeneralTaskBuilder builder) {
			ITaskActivity taskOutro = UseTaskOutro();
			builder.SetTaskOutro(taskOutro);
			if (taskOutro == null) { return; }

			builder.SetTaskOutroConfig(UseTaskOutroConfig());
			builder.SetTaskOutroView(UseTaskOutroView());
			builder.SetTaskOutroViewConfig(UseTaskOutroViewConfig());
			builder.SetTaskOutroViewElements(UseTaskOutroViewElements());
		}

		protected virtual GeneralTask UseTask() {
			return new GeneralTask();
		}

		protected virtual GeneralTaskView UseTaskView() {
			return new GeneralTaskView();
		}
		
		/// <summary>
		/// Null by default; a subclass supplies the scene elements for the task view.
		/// </summary>
		protected virtual ITaskViewElements UseTaskViewElements() {
			return null;
		}

		protected virtual ITaskActivity UseTaskIntro() {
			return null;
		}

		protected virtual ITaskActivityConfig UseTaskIntroConfig() {
			return null;
		}

		/// <summary>
		/// Used only when UseTaskIntro returns an activity, which the default never does.
		/// </summary>
		protected virtual ITaskView UseTaskIntroView() {
			return new EFmatTaskIntroView();
		}

		protected virtual ITaskViewConfig UseTaskIntroViewConfig() {
			return null;
		}

		protected virtual ITaskViewElements UseTaskIntroViewElements() {
			return null;
		}

		protected virtual ITaskActivity UseTaskOutro() {
			return null;
		}

		protected virtual ITaskActivityConfig UseTaskOutroConfig() {
			return null;
		}

		/// <summary>
		/// Like the intro view, this matters only once UseTaskOutro is overridden to return an
		/// activity.
		/// </summary>
		protected virtual ITaskView UseTaskOutroView() {
			return new GeneralTroActivityView();
		}

		protected virtual ITaskViewConfig UseTaskOutroViewConfig() {
			return null;
		}

		protected virtual ITaskViewElements UseTaskOutroViewElements() {
			return null;
		}

		protected virtual GeneralTaskTrial UseTrial() {
			return new GeneralTaskTrial();
		}

		protected virtual GeneralTaskView UseStimulusView() {
			return new GeneralTaskView();
		}

		protected virtual ITaskViewElements UseStimulusViewElements() {
			return null;
		}

		protected virtual GeneralTaskResponder UseResponder() {
			return new GeneralTaskResponder();
		}

		/// <summary>
		/// The "as" cast leaves timingConfig null when the supplied config is not a
		/// GeneralTaskTimingConfig.
		/// </summary>
		protected virtual GeneralTaskResponderConfig UseResponderConfig(ITaskTimingConfig timingConfig = null) {
			return new GeneralTaskResponderConfig() {
				timingConfig = timingConfig as GeneralTaskTimingConfig,
			};
		}

		protected virtual GeneralTaskResponseView UseResponseView() {
			return new GeneralTaskResponseView();
		}

		protected virtual ITaskViewElements UseResponseViewElements() {
			return null;
		}

		/// <summary>
		/// Unless a subclass overrides them, the trial logger, summary logger and accumulator
		/// default to the EFMat types.
		/// </summary>
		protected virtual GeneralTaskTrialLogger UseTrialLogger() {
			return new EFMatTrialLogger();
		}

		protected virtual GeneralTaskSummaryLogger UseSummaryLogger() {
			return new EFMatSummaryLogger();
		}

		protected virtual GeneralTaskAccumulator UseAccumulator() {
			return new EFMatAccumulator();
		}

		protected SimpleSequenceAlgorithm UseSimpleSequenceAlgorithm() {
			return new SimpleSequenceAlgorithm();
		}

		/// <summary>
		/// The length is passed straight to the config's constructor.
		/// </summary>
		protected SimpleSequenceAlgorithmConfig UseSimpleSequenceAlgorithmConfig(int len) {
			return new SimpleSequenceAlgorithmConfig(len);
		}

		protected InfiniteSequenceAlgorithm UseInfiniteSequenceAlgorithm() {
			return new InfiniteSequenceAlgorithm();
		}

		protected virtual ITaskAlgorithm UseAlgorithm() {
			return null;
		}

		protected virtual ITaskAlgorithmConfig UseAlgorithmConfig() {
			return null;
		}

		protected virtual ITaskItemConfigurator UseItemConfigurator() {
			return null;
		}

		protected virtual ITaskItemConfiguratorConfig UseTaskItemConfiguratorConfig() {
			return null;
		}
	}
}
