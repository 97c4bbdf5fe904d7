/*
 * Assembles a task object graph in two passes. Build first creates or reuses each part and wires
 * it into its parent: the task with its presenter and view, the algorithm, the trial with its
 * stimulus and response chains, the loggers, the accumulator, and the intro and outro. Confgure
 * then applies the stored configs to the parts that exist. Any part or config can be injected
 * through the fluent Set methods before Build; otherwise a default general implementation is
 * created. The item configurator, view elements, intro and outro have no default and stay null
 * unless set. Parts are kept in fields, so Rebuild rewires the same instances rather than making
 * new ones.
 */
using UnityEngine;

namespace TaskPattern
{
	public class GeneralTaskBuilder : ITaskBuilder
	{
		/// <summary>
		/// Config from the last Build, kept so Rebuild can fall back to it when called with null.
		/// </summary>
		protected ITaskBuilderConfig _builderConfig;

		// Task
		private ITask _task = default;
		private ITaskConfig _taskConfig = default;
		// Task View Presenter
		private ITaskViewPresenter _taskViewPresenter = default;
		private ITaskViewPresenterConfig _taskViewPresenterConfig = default;
		// Task View
		private ITaskView _taskView = default;
		private ITaskViewConfig _taskViewConfig = default;
		private ITaskViewElements _taskViewElements = default;
		// Task Intro (ITaskActivity),
		private ITaskActivity _taskIntro = default;
		private ITaskActivityConfig _taskIntroConfig = default;
		private ITaskView _taskIntroView = default;
		private ITaskViewConfig _taskIntroViewConfig = default;
		private ITaskViewElements _taskIntroViewElements = default;
		// Task Outro (ITaskActivity)
		private ITaskActivity _taskOutro = default;
		private ITaskActivityConfig _taskOutroConfig = default;
		private ITaskView _taskOutroView = default;
		private ITaskViewConfig _taskOutroViewConfig = default;
		private ITaskViewElements _taskOutroViewElements = default;

		// Algorithm
		private ITaskAlgorithm _algorithm = default;
		private ITaskAlgorithmConfig _algorithmConfig = default;
		/// <summary>
		/// Trial count for the SimpleSequenceAlgorithmConfig that ConfigureAlgorithm creates when
		/// the algorithm is a SimpleSequenceAlgorithm and no algorithm config was set.
		/// </summary>
		private const int kDEFAULT_TRIAL_COUNT = 10;

		// Loggers
		private ITaskTrialLogger _trialLogger = default;
		private ITaskSummaryLogger _summaryLogger = default;

		// Task Accumulator
		private ITaskAccumulator _accumulator;

		// Trial
		private ITaskTrial _trial = default;
		private ITaskTrialConfig _trialConfig = default;
		// Stimulus
		private ITaskStimulus _stimulus = default;
		private ITaskStimulusConfig _stimulusConfig = default;
		private ITaskViewPresenter _stimulusViewPresenter = default;
		private ITaskViewPresenterConfig _stimulusViewPresenterConfig = default;
		private ITaskView _stimulusView = default;
		private ITaskViewConfig _stimulusViewConfig = default;
		private ITaskViewElements _stimulusViewElements = default;
		// Item Configurator
		private ITaskItemConfigurator _itemConfigurator = default;
		private ITaskItemConfiguratorConfig _itemConfiguratorConfig = default;
		// Response
		private ITaskResponse _response = default;
		private ITaskResponseConfig _responseConfig = default;
		private ITaskResponder _responder = default;
		private ITaskResponderConfig _responderConfig = default;
		private ITaskView _responseView = default;
		private ITaskViewConfig _responseViewConfig = default;
		private ITaskViewElements _responseViewElements = default;

		//  Hook Up Task 
		public virtual ITask Build(ITaskBuilderConfig builderConfig)
		{
			// Stored before any build step so subclass overrides of the Build methods, and a later
			// Rebuild, can reach it.
			_builderConfig = builderConfig;
			// BuildTask also builds the task view presenter, that presenter's view, and the item
			// configurator, so the task's view side is wired before the trial parts.
			ITask task = BuildTask();
			task.Algorithm = BuildAlgorithm();
			task.Trial = BuildTrial();
			// Stimulus and response hang off the trial rather than the task, so this reads back
			// the Trial just assigned.
			task.Trial.Stimulus = BuildStimulus();
			task.Trial.Response = BuildResponse();
			task.TrialLogger = BuildTrialLogger();
			task.TaskSummaryLogger = BuildSummaryLogger();
			task.TaskAccumulator = BuildAccumulator();
			// Intro and outro come back null unless SetTaskIntro or SetTaskOutro supplied one, and
			// the task then gets no such activity.
			task.IntroActivity = BuildTaskIntro();
			task.OutroActivity = BuildTaskOutro();

			// Configuration runs only after every part is built, so each Configure step finds the
			// instance it targets; configs set at any time before Build are applied now.
			Confgure(builderConfig);
			return task;
		}

		public virtual ITask Rebuild(ITaskBuilderConfig builderConfig)
		{
			// Nothing can be rebuilt until a task has been built or set through SetTask; in that
			// case callers get null.
			if (_task == null) return null;
			// A null argument keeps the previous config. Because every part lives in a field,
			// Build reuses the same instances and reapplies their stored configs.
			if (builderConfig != null) _builderConfig = builderConfig;
			return Build(_builderConfig);
		}

		protected virtual ITaskBuilder Confgure(ITaskBuilderConfig builderConfig)
		{
			// Order runs from the task, its presenter and view, through intro, outro, item
			// configurator and algorithm, to the stimulus chain and the response chain, each
			// parent configured before its child.
			ConfigureTask();

			ConfigureTaskViewPresenter();

			ConfigureTaskView();

			ConfigureTaskIntro();

			ConfigureTaskOutro();

			ConfigureItemConfigurator();

			ConfigureAlgorithm();

			ConfigureStimulus();

			ConfigureStimulusPresenter();

			ConfigureStimulusView();

			ConfigureResponse();

			ConfigureResponder();

			ConfigureResponseView();

			return this;
		}


		// ---  Task  ---
		protected virtual ITask BuildTask() // step 1
		{
			// A task set through SetTask is kept; otherwise a GeneralTask is created once and
			// reused on later builds, while its presenter and item configurator are reassigned on
			// every build.
			if (_task == null) _task = new GeneralTask();
			// Tasks primarily present content
			_task.TaskViewPresenter = BuildTaskViewPresenter();
			_task.ItemConfigurator = BuildItemConfigurator();

			return _task;
		}

		public virtual ITaskBuilder ConfigureTask() // step 2
		{
			// Configure steps are skipped when either the part or its config is missing, so a part
			// without a config keeps the state it already had.
			if (_task != null && _taskConfig != null) _task.Configure(_taskConfig);
			return this;
		}

		public virtual ITaskBuilder SetTask(ITask task)
		{
			// Takes effect on the next Build or Rebuild, and also lets Rebuild run without a prior
			// Build.
			_task = task;
			return this;
		}

		public virtual ITaskBuilder SetTaskConfig(ITaskConfig taskConfig)
		{
			_taskConfig = taskConfig;
			return this;
		}


		// ---  Task Presenter  ---


		protected virtual ITaskViewPresenter BuildTaskViewPresenter()
		{
			// The default presenter is created only when none was injected; its view is rebuilt
			// and reassigned on every build.
			if (_taskViewPresenter == null) _taskViewPresenter = new GeneralTaskViewPresenter();
			_taskViewPresenter.TaskView = BuildTaskView();
			return _taskViewPresenter;
		}

		public virtual ITaskBuilder ConfigureTaskViewPresenter()
		{
			if (_taskViewPresenter != null && _taskViewPresenterConfig != null)
				_taskViewPresenter.Configure(_taskViewPresenterConfig);
			return this;
		}

		public virtual ITaskBuilder SetTaskPresenter(ITaskViewPresenter presenter)
		{
			_taskViewPresenter = presenter;
			return this;
		}

		public virtual ITaskBuilder SetTaskPresenterConfig(ITaskViewPresenterConfig config)
		{
			_taskViewPresenterConfig = config;
			return this;
		}

		protected virtual ITaskView BuildTaskView()
		{
			if (_taskView == null) _taskView = new GeneralTaskView();
			// Elements may be null when none were set; the view receives them unchanged.
			_taskView.SetElements(BuildTaskViewElements());
			return _taskView;
		}

		public virtual ITaskBuilder ConfigureTaskView()
		{
			if (_taskView != null && _taskViewConfig != null)
				_taskView.Configure(_taskViewConfig);
			return this;
		}

		public virtual ITaskBuilder SetTaskView(ITaskView taskView)
		{
			_taskView = taskView;
			return this;
		}

		public virtual ITaskBuilder SetTaskViewConfig(ITaskViewConfig config)
		{
			_taskViewConfig = config;
			return this;
		}

		protected virtual ITaskViewElements BuildTaskViewElements()
		{
			// There is no default; this returns only what SetTaskViewElements stored.
			return _taskViewElements;
		}

		public virtual ITaskBuilder SetTaskViewElements(ITaskViewElements taskViewElements)
		{
			_taskViewElements = taskViewElements;
			return this;
		}


		// ---  Task Intro  ---


		protected virtual ITaskActivity BuildTaskIntro()
		{
			// Make sure we actually have one...
			if (_taskIntro == null) return _taskIntro;
			
			// Configure the view
			_taskIntro.View = BuildTaskIntroView();
			return _taskIntro;
		}

		/// <summary>
		/// The intro view is configured even when the intro has no config, since the view carries
		/// its own separate config.
		/// </summary>
		public virtual ITaskBuilder ConfigureTaskIntro()
		{
			// Is there something to configure?
			if (_taskIntro != null && _taskIntroConfig != null)
				_taskIntro.Configure(_taskIntroConfig);
			
			// Make sure to configure the view, too
			ConfigureTaskIntroView();
			return this;
		}
		
		public virtual ITaskBuilder SetTaskIntro(ITaskActivity intro)
		{
			_taskIntro = intro;
			return this;
		}

		public virtual ITaskBuilder SetTaskIntroConfig(ITaskActivityConfig introConfig)
		{
			_taskIntroConfig = introConfig;
			return this;
		}

		protected virtual ITaskView BuildTaskIntroView()
		{
			// The intro view defaults to GeneralTroActivityView and is built only when an intro
			// activity exists, because BuildTaskIntro returns early otherwise.
			if (_taskIntroView == null) _taskIntroView = new GeneralTroActivityView();
			
			// Set up view layers
			_taskIntroView.SetElements(_taskIntroViewElements);
			return _taskIntroView;
		}

		public virtual ITaskBuilder ConfigureTaskIntroView()
		{
			if (_taskIntroView != null && _taskIntroViewConfig != null)
				_taskIntroView.Configure(_taskIntroViewConfig);
			return this;
		}

		public virtual ITaskBuilder SetTaskIntroView(ITaskView introView)
		{
			_taskIntroView = introView;
			return this;
		}

		public virtual ITaskBuilder SetTaskIntroViewConfig(ITaskViewConfig introViewConfig)
		{
			_taskIntroViewConfig = introViewConfig;
			return this;
		}

		public virtual ITaskBuilder SetTaskIntroViewElements(ITaskViewElements introViewElements)
		{
			_taskIntroViewElements = introViewElements;
			return this;
		}

		
		// ---  Task Outro  ---
		
		
		protected virtual ITaskActivity BuildTaskOutro()
		{
			// Make sure we actually have one...
			if (_taskOutro == null) return _taskOutro;
			
			// Configure the view
			_taskOutro.View = BuildTaskOutroView();
			return _taskOutro;
		}

		public virtual ITaskBuilder ConfigureTaskOutro()
		{
			// Is there something to configure?
			if (_taskOutro != null && _taskOutroConfig != null)
				_taskOutro.Configure(_taskOutroConfig);
			
			// Make sure to configure the view, too
			ConfigureTaskOutroView();
			return this;
		}
		
		public virtual ITaskBuilder SetTaskOutro(ITaskActivity outro)
		{
			_taskOutro = outro;
			return this;
		}

		public virtual ITaskBuilder SetTaskOutroConfig(ITaskActivityConfig outroConfig)
		{
			_taskOutroConfig = outroConfig;
			return this;
		}

		protected virtual ITaskView BuildTaskOutroView()
		{
			// Same rules as the intro view: default GeneralTroActivityView, built only when an
			// outro activity was set.
			if (_taskOutroView == null) _taskOutroView = new GeneralTroActivityView();
			
			// Set up view layers
			_taskOutroView.SetElements(_taskOutroViewElements);
			return _taskOutroView;
		}

		public virtual ITaskBuilder ConfigureTaskOutroView()
		{
			if (_taskOutroView != null && _taskOutroViewConfig != null)
				_taskOutroView.Configure(_taskOutroViewConfig);
			return this;
		}

		public virtual ITaskBuilder SetTaskOutroView(ITaskView outroView)
		{
			_taskOutroView = outroView;
			return this;
		}

		public virtual ITaskBuilder SetTaskOutroViewConfig(ITaskViewConfig outroViewConfig)
		{
			_taskOutroViewConfig = outroViewConfig;
			return this;
		}

		public virtual ITaskBuilder SetTaskOutroViewElements(ITaskViewElements outroViewElements)
		{
			_taskOutroViewElements = outroViewElements;
			return this;
		}

		
		// ---  Task Algorithm  ---
		
		
		protected virtual ITaskAlgorithm BuildAlgorithm()
		{
			// Without an injected algorithm a SimpleSequenceAlgorithm is used, and
			// ConfigureAlgorithm later gives it a default config.
			if (_algorithm == null) _algorithm = new SimpleSequenceAlgorithm();
			return _algorithm;
		}

		/// <summary>
		/// Example: with neither SetAlgorithm nor SetAlgorithmConfig called, the
		/// SimpleSequenceAlgorithm is configured with 10 trials; a custom algorithm with no config
		/// is left unconfigured. The default config is stored in _algorithmConfig, so later Rebuild
		/// calls reuse it.
		/// </summary>
		public virtual ITaskBuilder ConfigureAlgorithm() // step 2
		{
			// Is there anuthing to configure?
			if (_algorithm == null) return this;
			
			// If this is a simple sequence alrorithm, then we need to add some config if nothing was provided
			if (_algorithm is SimpleSequenceAlgorithm && _algorithmConfig == null)
				_algorithmConfig = new SimpleSequenceAlgorithmConfig(kDEFAULT_TRIAL_COUNT);
			
			// is there something to configure?
			if (_algorithmConfig == null) return this;
			
			// configure the algorithm
			_algorithm.Configure(_algorithmConfig);
			return this;
		}

		public virtual ITaskBuilder SetAlgorithm(ITaskAlgorithm algorithm)
		{
			_algorithm = algorithm;
			return this;
		}

		public virtual ITaskBuilder SetAlgorithmConfig(ITaskAlgorithmConfig algorithmConfig)
		{
			_algorithmConfig = algorithmConfig;
			return this;
		}


		// ---  Task Trial  ---


		protected virtual ITaskTrial BuildTrial() // Step 1
		{
			// No child parts are built here; Build attaches the stimulus and response after this
			// returns.
			if (_trial == null) _trial = new GeneralTaskTrial();
			return _trial;
		}

		public virtual ITaskBuilder ConfigureTrial() // Step 2
		{
			if (_trial != null && _trialConfig != null) _trial.Configure(_trialConfig);
			return this;
		}

		public virtual ITaskBuilder SetTrial(ITaskTrial trial)
		{
			_trial = trial;
			return this;
		}

		public virtual ITaskBuilder SetTrialConfig(ITaskTrialConfig config)
		{
			_trialConfig = config;
			return this;
		}


		// ---  Task Stimulus  ---


		protected virtual ITaskStimulus BuildStimulus() // Step 1
		{
			// Stimulus chain: the stimulus, then its view presenter, then that presenter's view,
			// each created only when not injected.
			if (_stimulus == null) _stimulus = new GeneralTaskStimulus();
			_stimulus.Presenter = BuildStimulusPresenter();
			return _stimulus;
		}

		public virtual ITaskBuilder ConfigureStimulus() // Step 2
		{
			if (_stimulus != null && _stimulusConfig != null) _stimulus.Configure(_stimulusConfig);
			return this;
		}

		public virtual ITaskBuilder SetStimulus(ITaskStimulus stimulus)
		{
			_stimulus = stimulus;
			return this;
		}

		public virtual ITaskBuilder SetStimulusConfig(ITaskStimulusConfig config)
		{
			_stimulusConfig = config;
			return this;
		}


		// ---  Stimulus view presenter  ---


		protected virtual ITaskViewPresenter BuildStimulusPresenter()
		{
			if(_stimulusViewPresenter == null) _stimulusViewPresenter = new GeneralTaskViewPresenter();
			_stimulusViewPresenter.TaskView = BuildStimulusPresenterView();
			return _stimulusViewPresenter;
		}

		public virtual ITaskBuilder ConfigureStimulusPresenter()
		{
			if (_stimulusViewPresenter != null && _stimulusViewPresenterConfig != null)
				_stimulusViewPresenter.Configure(_stimulusViewPresenterConfig);
			return this;
		}

		public virtual ITaskBuilder SetStimulusViewPresenter(ITaskViewPresenter stimulusViewPresenter)
		{
			_stimulusViewPresenter = stimulusViewPresenter;
			return this;
		}

		public virtual ITaskBuilder SetStimulusViewPresenterConfig(ITaskViewPresenterConfig config)
		{
			_stimulusViewPresenterConfig = config;
			return this;
		}


		// ---  Stimulus view  ---


		protected virtual ITaskView BuildStimulusPresenterView()
		{
			// The stimulus view defaults to DefaultGeneralTaskStimulusView and receives the
			// elements from SetStimulusViewElements, which may be null.
			if(_stimulusView == null) _stimulusView = new DefaultGeneralTaskStimulusView();
			_stimulusView.SetElements(BuildStimulusPresenterViewElements());
			return _stimulusView;
		}

		public virtual ITaskBuilder ConfigureStimulusView()
		{
			if (_stimulusView != null && _stimulusViewConfig != null) _stimulusView.Configure(_stimulusViewConfig);
			return this;
		}

		public virtual ITaskBuilder SetStimulusView(ITaskView stimulusView)
		{
			_stimulusView = stimulusView;
			return this;
		}

		public virtual ITaskBuilder SetStimulusViewConfig(ITaskViewConfig config)
		{
			_stimulusViewConfig = config;
			return this;
		}

		protected virtual ITaskViewElements BuildStimulusPresenterViewElements()
		{
			return _stimulusViewElements;
		}

		public virtual ITaskBuilder SetStimulusViewElements(ITaskViewElements stimulusViewElements)
		{
			_stimulusViewElements = stimulusViewElements;
			return this;
		}


		// ---  Item configurator  ---


		protected virtual ITaskItemConfigurator BuildItemConfigurator()
		{
			// No default item configurator exists; without SetItemConfigurator the task gets null
			// and ConfigureItemConfigurator does nothing.
			return _itemConfigurator;
		}

		public virtual ITaskBuilder ConfigureItemConfigurator()
		{
			if (_itemConfigurator != null && _itemConfiguratorConfig != null) _itemConfigurator.Configure(_itemConfiguratorConfig);
			return this;
		}

		public virtual ITaskBuilder SetItemConfigurator(ITaskItemConfigurator configurator)
		{
			_itemConfigurator = configurator;
			return this;
		}
		
		public virtual ITaskBuilder SetItemConfiguratorConfig(ITaskItemConfiguratorConfig config)
		{
			_itemConfiguratorConfig = config;
			return this;
		}


		// ---  Task Response  ---


		protected virtual ITaskResponse BuildResponse()
		{
			// Response chain: the response, then its responder, then the responder's view. The
			// responder, not the response, holds the view.
			if (_response == null) _response = new GeneralTaskResponse();
			_response.Responder = BuildResponder();
			return _response;
		}

		public virtual ITaskBuilder ConfigureResponse()
		{
			if (_response != null && _responseConfig != null) _response.Configure(_responseConfig);
			return this;
		}

		public virtual ITaskBuilder SetResponse(ITaskResponse response)
		{
			_response = response;
			return this;
		}

		public virtual ITaskBuilder SetResponseConfig(ITaskResponseConfig config)
		{
			_responseConfig = config;
			return this;
		}


		// ---  Responder  ---


		protected virtual ITaskResponder BuildResponder()
		{
			if(_responder == null) _responder = new GeneralTaskResponder();
			_responder.TaskView = BuildResponseView();
			return _responder;
		}

		public virtual ITaskBuilder ConfigureResponder()
		{
			if (_responder != null && _responderConfig != null) _responder.Configure(_responderConfig);
			return this;
		}

		public virtual ITaskBuilder SetResponder(ITaskResponder responder)
		{
			_responder = responder;
			return this;
		}

		public virtual ITaskBuilder SetResponderConfig(ITaskResponderConfig config)
		{
			_responderConfig = config;
			return this;
		}


		// ---  ResponseView  ---


		protected virtual ITaskView BuildResponseView()
		{
			// The response view defaults to GeneralTaskResponseView and receives the elements from
			// SetResponseViewElements, which may be null.
			if(_responseView == null) _responseView = new GeneralTaskResponseView();
			_responseView.SetElements(BuildResponseViewElements());
			return _responseView;
		}

		public virtual ITaskBuilder ConfigureResponseView()
		{
			if (_responseView != null && _responseViewConfig != null)
				_responseView.Configure(_responseViewConfig);
			return this;
		}

		public virtual ITaskBuilder SetResponseView(ITaskView responseView)
		{
			_responseView = responseView;
			return this;
		}

		public virtual ITaskBuilder SetResponseViewConfig(ITaskViewConfig config)
		{
			_responseViewConfig = config;
			return this;
		}

		protected virtual ITaskViewElements BuildResponseViewElements()
		{
			return _responseViewElements;
		}

		public virtual ITaskBuilder SetResponseViewElements(ITaskViewElements responseViewElements)
		{
			_responseViewElements = responseViewElements;
			return this;
		}


		// ---  Trial Logger  ---


		protected virtual ITaskTrialLogger BuildTrialLogger()
		{
			// The loggers and the accumulator have no configure step; they are only created or
			// reused here.
			if(_trialLogger == null) _trialLogger = new GeneralTaskTrialLogger();
			return _trialLogger;
		}

		public virtual ITaskBuilder SetTrialLogger(ITaskTrialLogger trialLogger)
		{
			_trialLogger = trialLogger;
			return this;
		}


		// ---  Summayr Logger  ---


		protected virtual ITaskSummaryLogger BuildSummaryLogger()
		{
			if(_summaryLogger == null) _summaryLogger = new GeneralTaskSummaryLogger();
			return _summaryLogger;
		}

		public virtual ITaskBuilder SetSummaryLogger(ITaskSummaryLogger summaryLogger)
		{
			_summaryLogger = summaryLogger;
			return this;
		}



		// ---  Accumulator  ---


		protected virtual ITaskAccumulator BuildAccumulator()
		{
			if(_accumulator == null) _accumulator = new GeneralTaskAccumulator();
			return _accumulator;
		}

		public virtual ITaskBuilder SetAccumulator(ITaskAccumulator accumulator)
		{
			// As with the other setters, the new instance is used from the next Build or Rebuild
			// on; a task already built keeps the old one until then.
			_accumulator = accumulator;
			return this;
		}
	}
}
