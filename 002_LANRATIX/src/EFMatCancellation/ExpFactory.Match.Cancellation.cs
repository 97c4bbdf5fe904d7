// ========= TASKS =========
using EFMat;
using Newtonsoft.Json;
using TaskPattern;
using UnityEngine;

namespace EFMatCancellation {
	/// <summary>
	/// Builds the splash step: an EFMatSplashTask with no task, stimulus or response view and no
	/// responder. Its algorithm config gets a count of zero, and the intro activity below holds the
	/// title, body, button and mock trial.
	/// </summary>
	public class EFMatCancellationSplashTaskBuilder : EFMatCancellationBaseTaskBuilder
	{
		protected override GeneralTaskBuilder BaseBuilder()
		{
			// This is EFMatCancellationBaseTaskBuilder.BaseBuilder. It has already set the
			// algorithm and both view configs and run ChangeTaskConfig, so this override only adds
			// the task config and the zero-count algorithm config.
			var b = base.BaseBuilder();
			b.SetTaskConfig(_taskConfig);

			// Zero items, where the assessment path passes the dataset's Count; no data source or
			// dataset is read for this builder.
			var count = 0;
			b.SetAlgorithmConfig(UseSimpleSequenceAlgorithmConfig(count));
			return b;
		}
		
		protected override GeneralTask UseTask()
		{
			return new EFMatSplashTask();
		}
		
		protected override GeneralTaskView UseTaskView()
		{
			return null;
		}

		protected override GeneralTaskView UseStimulusView()
		{
			return null;
		}

		protected override GeneralTaskResponseView UseResponseView()
		{
			return null;
		}

		protected override GeneralTaskResponder UseResponder()
		{
			return null;
		}
		
		protected override ITaskViewElements UseTaskViewElements()
		{
			// Tutorial elements are supplied even though UseTaskView returns null for this
			// builder.
			return _viewElements.tutorialViewElements;
		}
		
		protected override ITaskActivity UseTaskIntro()
		{
			return new MockTrialSplashActivityIntro();
		}

		/// <summary>
		/// Unlike the other intro configs in this file, its mock trial provider gets view elements
		/// but no SetConfig call, and no activityProvider is set.
		/// </summary>
		protected override ITaskActivityConfig UseTaskIntroConfig()
		{
			return new MockTrialActivityIntroConfig
			{
				infoViewConfig = new EFMatInfoViewConfig
				{
					title = "Find your pets", 
					body = "...",
					buttonLabel = "Let's Go!"
				},
				waitForClickToBegin = false,
				autoPlayDelay = 0f,
				activityControlsUFO = true,
				activityViewElements = _viewElements.mockTrialSplashViewElements,
				mockTrialProvider = new EFMatCancellationMockTrialProvider().SetViewElements(_viewElements.mockTrialViewElements)
			};
		}
		
		protected override ITaskView UseTaskIntroView()
		{
			return new MockTrialActivityIntroView();
		}
		
		protected override ITaskViewElements UseTaskIntroViewElements()
		{
			return _viewElements.introViewElements;
		}
	}


	/// <summary>
	/// Base for the data-driven builders. BuildTask fills the task config from the data source,
	/// picks the stimulus set and item configurator, and passes the dataset's item count to the
	/// sequence algorithm config. Subclasses mostly change it by overriding UseDataset and by
	/// setting stimType before calling base.BuildTask.
	/// </summary>
	public class EFMatCancellationAssessmentTaskBuilder : EFMatCancellationBaseTaskBuilder
	{
		public override ITask BuildTask()
		{
			// Calls EFMatCancellationBaseTaskBuilder.BaseBuilder non-virtually, so no subclass
			// BaseBuilder override runs from here. The virtual hooks inside it (UseTaskViewConfig,
			// UseResponseViewConfig, ChangeTaskConfig) still reach subclass versions, which is how
			// the practice and mixed builders change timer, feedback and config.
			var builder = base.BaseBuilder();

			// _dataSource is null when DataSource is not an EFMatCancellationDataSource, and the
			// overriding UseDataset methods then throw on DatasetWithKey.
			_taskConfig.dataSource = _dataSource;
			// Each subclass chooses its dataset key through UseDataset. The base version returns
			// null, and the Count read below would then throw.
			_taskConfig.dataset = UseDataset(_taskConfig.dataSource);

			// The stimulus set key comes from stimSetType, not stimType: DogsAndCats maps to
			// "dogsAndCats", and every other value maps to "max".
			var stimSetKey = StimSetToKey(_taskConfig.stimSetType);
			_taskConfig.stimulusSet = _dataSource.StimulusSetWithKey(stimSetKey);
			
			// Set only after the data source, dataset and stimulus set are written, so the builder
			// receives the filled config.
			builder.SetTaskConfig(_taskConfig);

			// ItemConfiguratorWithKey as defined in this file ignores its key, so the empty string
			// has no effect there.
			var stimTypeKey = "";
			builder.SetItemConfigurator(ItemConfiguratorWithKey(stimTypeKey));
			
			// The configurator config wraps the same dataset object the task config holds.
			builder.SetItemConfiguratorConfig(ItemConfiguratorConfig(_taskConfig.dataset));

			// For example, a dataset of 12 items gives an algorithm config built with 12, while
			// the splash and tutorial builders pass 0.
			var dataCount = _taskConfig.dataset.Count; 
			builder.SetAlgorithmConfig(UseSimpleSequenceAlgorithmConfig(dataCount));
			
			return builder.Build(BuilderConfig);
		}
		
		protected override EFMatCancellationDataset UseDataset(EFMatCancellationDataSource dataSource)
		{
			return dataSource.DatasetWithKey("assessment");
		}
		
		// ======== PROTECTED Functions ========
		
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

		/// <summary>
		/// Generic "Your turn" intro with a DogsAndCats mock trial and no activityProvider; the
		/// Dogs and DogsAndCats assessment builders replace the config.
		/// </summary>
		protected override ITaskActivity UseTaskIntro()
		{
			return new MockTrialActivityIntro();
		}

		protected override ITaskActivityConfig UseTaskIntroConfig()
		{
			return new MockTrialActivityIntroConfig
			{
				infoViewConfig = new EFMatInfoViewConfig
				{
					title = "Your turn!", 
					body = "Watch out, the rules will change now! Sometimes you will match by color and other times by shape. Be fast and accurate. ",
					buttonLabel = ""
				},
				waitForClickToBegin = false,
				autoPlayDelay = 0f,
				activityControlsUFO = true,
				activityViewElements = _viewElements.mockTrialIntroViewElements,
				mockTrialProvider = new EFMatCancellationMockTrialProvider()
					.SetViewElements(_viewElements.mockTrialViewElements)
					.SetConfig(new EFMatCancellationMockTrialViewConfig
					{
						mockTrialType = EFMatCancellationMockTrialViewConfig.MockTrialType.DogsAndCats
					})
			};
		}
		
		protected override ITaskView UseTaskIntroView()
		{
			return new MockTrialActivityIntroView();
		}
	}
	
	/// <summary>
	/// The tutorial builders differ only in intro title, body and activity view elements. All three
	/// share the base tutorial intro config, whose mock trial type is set to DogsAndCats.
	/// </summary>
	public class EFMatCancellationDogTutorialTaskBuilder : EFMatCancellationTutorialTaskBuilder
	{
		// ======== PROTECTED Functions ========
		
		protected override string TutorialTitle()
		{
			return "Dogs";
		}

		protected override string TutorialBody()
		{
			return "Tap on the matching dogs. I’ll show you.";
		}

		protected override EFMatTroActivityViewElements TutorialElements()
		{
			return _viewElements.mockTrialDogsTutorialViewElements;
		}
	}
	
	/// <summary>
	/// Same tutorial flow as the dog variant, using the cats tutorial elements.
	/// </summary>
	public class EFMatCancellationCatTutorialTaskBuilder : EFMatCancellationTutorialTaskBuilder
	{
		// ======== PROTECTED Functions ========
		
		protected override string TutorialTitle()
		{
			return "Cats";
		}

		protected override string TutorialBody()
		{
			return "Tap on the matching cats. I’ll show you.";
		}

		protected override EFMatTroActivityViewElements TutorialElements()
		{
			return _viewElements.mockTrialCatsTutorialViewElements;
		}
	}
	
	
	/// <summary>
	/// Mixed tutorial variant, using the mixed tutorial elements.
	/// </summary>
	public class EFMatCancellationDogsAndCatsTutorialTaskBuilder : EFMatCancellationTutorialTaskBuilder
	{
		// ======== PROTECTED Functions ========
		
		protected override string TutorialTitle()
		{
			return "Dogs and Cats";
		}

		protected override string TutorialBody()
		{
			return "Tap on the matching dogs and cats. I’ll show you.";
		}

		protected override EFMatTroActivityViewElements TutorialElements()
		{
			return _viewElements.mockTrialMixedTutorialViewElements;
		}
	}
	
	/// <summary>
	/// Runs the task with no intro, since both UseTaskIntro and UseTaskIntroConfig return null. It
	/// uses the "taskOnly" dataset and the inherited single-block timer.
	/// </summary>
	public class EFMatCancellationTaskOnlyTaskBuilder : EFMatCancellationAssessmentTaskBuilder
	{
		public override ITask BuildTask()
		{
			// stimType is written into the shared task config before the base BuildTask passes
			// that config to SetTaskConfig.
			_taskConfig.stimType = EFMatCancellationTaskConfig.StimType.DogsAndCats;
			return base.BuildTask();
		}
		
		protected override EFMatCancellationDataset UseDataset(EFMatCancellationDataSource dataSource)
		{
			return dataSource.DatasetWithKey("taskOnly");
		}
		
		// ======== PROTECTED Functions ========
		
		protected override ITaskActivity UseTaskIntro()
		{
			return null;
		}

		protected override ITaskActivityConfig UseTaskIntroConfig()
		{
			return null;
		}
	}
	
	/// <summary>
	/// Dogs-only assessment with its own dataset key and stimType. Its intro uses a Dogs mock trial
	/// and, unlike the base assessment intro, an activity provider that selects the "mock" activity
	/// ID.
	/// </summary>
	public class EFMatCancellationDogsAssessmentTaskBuilder : EFMatCancellationAssessmentTaskBuilder
	{
		public override ITask BuildTask()
		{
			_taskConfig.stimType = EFMatCancellationTaskConfig.StimType.Dogs;
			return base.BuildTask();
		}
		
		protected override EFMatCancellationDataset UseDataset(EFMatCancellationDataSource dataSource)
		{
			return dataSource.DatasetWithKey("dogsAssessment");
		}

		/// <summary>
		/// EFMatCancellationInfoViewConfig adds isDog, isCat and help text to the shared intro
		/// fields; isDog true with isCat false marks a dogs-only intro.
		/// </summary>
		protected override ITaskActivityConfig UseTaskIntroConfig()
		{
			return new MockTrialActivityIntroConfig
			{
				infoViewConfig = new EFMatCancellationInfoViewConfig
				{
					title = "Dogs", 
					body = "From left to right, tap on the matching dogs. Be fast and accurate.",
					buttonLabel = "",
					isDog = true,
					isCat = false,
					helpTest = "Select dogs like this"
				},
				waitForClickToBegin = false,
				autoPlayDelay = 0f,
				activityControlsUFO = true,
				activityViewElements = _viewElements.mockTrialIntroViewElements,
				mockTrialProvider = new EFMatCancellationMockTrialProvider()
					.SetViewElements(_viewElements.mockTrialViewElements)
					.SetConfig(new EFMatCancellationMockTrialViewConfig
					{
						mockTrialType = EFMatCancellationMockTrialViewConfig.MockTrialType.Dogs
					}),
				activityProvider = new EFMatCancellationMockTrialActivityProvider().SelectActivityID("mock")
			};
		}
	}
	
	/// <summary>
	/// Mixed assessment. Unlike the single-type builders, it times the task with the mixed block
	/// length.
	/// </summary>
	public class EFMatCancellationDogsAndCatsAssessmentTaskBuilder : EFMatCancellationAssessmentTaskBuilder
	{
		public override ITask BuildTask()
		{
			_taskConfig.stimType = EFMatCancellationTaskConfig.StimType.DogsAndCats;
			return base.BuildTask();
		}
		
		protected override EFMatCancellationDataset UseDataset(EFMatCancellationDataSource dataSource)
		{
			return dataSource.DatasetWithKey("dogsAndCatsAssessment");
		}

		/// <summary>
		/// Keeps the timer on and changes only the duration, from singleBlockLength to
		/// mixedBlockLength. It needs a timing config of type EFMatCancellationTimingConfig, or
		/// reading the length throws.
		/// </summary>
		protected override EFMatCancellationTaskViewConfig UseTaskViewConfig()
		{
			return new EFMatCancellationTaskViewConfig
			{
				usingTimer = true,
				timerDuration = _timingConfig.mixedBlockLength
			};
		}

		/// <summary>
		/// Both isDog and isCat are true, so this intro describes the mixed set.
		/// </summary>
		protected override ITaskActivityConfig UseTaskIntroConfig()
		{
			return new MockTrialActivityIntroConfig
			{
				infoViewConfig = new EFMatCancellationInfoViewConfig
				{
					title = "Dogs and Cats", 
					body = "From left to right, tap on the matching dogs and cats. Be fast and accurate.",
					buttonLabel = "",
					isDog = true,
					isCat = true,
					helpTest = "Select cats and dogs like this"
				},
				waitForClickToBegin = false,
				autoPlayDelay = 0f,
				activityControlsUFO = true,
				activityViewElements = _viewElements.mockTrialIntroViewElements,
				mockTrialProvider = new EFMatCancellationMockTrialProvider()
					.SetViewElements(_viewElements.mockTrialViewElements)
					.SetConfig(new EFMatCancellationMockTrialViewConfig
					{
						mockTrialType = EFMatCancellationMockTrialViewConfig.MockTrialType.DogsAndCats
					}),
				activityProvider = new EFMatCancellationMockTrialActivityProvider().SelectActivityID("mock")
			};
		}
	}
	
	/// <summary>
	/// Takes the practice setup (feedback on, no timer, responder without timeouts, "practice"
	/// dataset and a MockTrialActivityIntro intro) but creates an EFMatCancellationRemedialTask and
	/// implements IRemedialTask.
	/// </summary>
	public class EFMatCancellationRemedialTaskBuilder : EFMatCancellationPracticeTaskBuilder, IRemedialTask
	{
		protected override GeneralTask UseTask()
		{
			return new EFMatCancellationRemedialTask();
		}
		
		/// <summary>
		/// Like the practice intro, this base remedial config has no activityProvider; each typed
		/// remedial builder below replaces it with one that has.
		/// </summary>
		protected override ITaskActivityConfig UseTaskIntroConfig()
		{
			return new MockTrialActivityIntroConfig
			{
				infoViewConfig = new EFMatInfoViewConfig
				{
					title = "Let’s try this again",
					body = "Watch out, the rules will change now! Sometimes you will match by color and other times by shape. Be fast and accurate.",
					buttonLabel = ""
				},
				waitForClickToBegin = false,
				autoPlayDelay = 0f,
				activityControlsUFO = true,
				activityViewElements = _viewElements.mockTrialIntroViewElements,
				mockTrialProvider = new EFMatCancellationMockTrialProvider()
					.SetViewElements(_viewElements.mockTrialViewElements)
					.SetConfig(new EFMatCancellationMockTrialViewConfig
					{
						mockTrialType = EFMatCancellationMockTrialViewConfig.MockTrialType.DogsAndCats
					})
			};
		}
	}

	/// <summary>
	/// Each typed remedial builder sets stimType, replaces the "practice" dataset with its own key
	/// and supplies a typed retry intro.
	/// </summary>
	public class EFMatCancellationDogsRemedialTaskBuilder : EFMatCancellationRemedialTaskBuilder
	{
		public override ITask BuildTask()
		{
			_taskConfig.stimType = EFMatCancellationTaskConfig.StimType.Dogs;
			return base.BuildTask();
		}
		protected override EFMatCancellationDataset UseDataset(EFMatCancellationDataSource dataSource)
		{
			return dataSource.DatasetWithKey("dogsRemedial");
		}
		
		protected override ITaskActivityConfig UseTaskIntroConfig()
		{
			return new MockTrialActivityIntroConfig
			{
				infoViewConfig = new EFMatCancellationInfoViewConfig
				{
					title = "Let's try again.",
					body = "From left to right, tap on the matching dogs.",
					buttonLabel = "",
					isDog = true,
					isCat = false,
					helpTest = "Select dogs like this"
				},
				waitForClickToBegin = false,
				autoPlayDelay = 0f,
				activityControlsUFO = true,
				activityViewElements = _viewElements.mockTrialIntroViewElements,
				mockTrialProvider = new EFMatCancellationMockTrialProvider()
					.SetViewElements(_viewElements.mockTrialViewElements)
					.SetConfig(new EFMatCancellationMockTrialViewConfig
					{
						mockTrialType = EFMatCancellationMockTrialViewConfig.MockTrialType.Dogs
					}),
				activityProvider = new EFMatCancellationMockTrialActivityProvider().SelectActivityID("mock")
			};
		}
	}
	
	/// <summary>
	/// Cats variant: Cats stimType, "catsRemedial" data and a Cats mock trial in the intro.
	/// </summary>
	public class EFMatCancellationCatsRemedialTaskBuilder : EFMatCancellationRemedialTaskBuilder
	{
		public override ITask BuildTask()
		{
			_taskConfig.stimType = EFMatCancellationTaskConfig.StimType.Cats;
			return base.BuildTask();
		}
		
		protected override EFMatCancellationDataset UseDataset(EFMatCancellationDataSource dataSource)
		{
			return dataSource.DatasetWithKey("catsRemedial");
		}
		
		protected override ITaskActivityConfig UseTaskIntroConfig()
		{
			return new MockTrialActivityIntroConfig
			{
				infoViewConfig = new EFMatCancellationInfoViewConfig
				{
					title = "Let’s try that again.",
					body = "From left to right, tap on the matching cats.",
					buttonLabel = "",
					isDog = false,
					isCat = true,
					helpTest = "Select cats like this"
				},
				waitForClickToBegin = false,
				autoPlayDelay = 0f,
				activityControlsUFO = true,
				activityViewElements = _viewElements.mockTrialIntroViewElements,
				mockTrialProvider = new EFMatCancellationMockTrialProvider()
					.SetViewElements(_viewElements.mockTrialViewElements)
					.SetConfig(new EFMatCancellationMockTrialViewConfig
					{
						mockTrialType = EFMatCancellationMockTrialViewConfig.MockTrialType.Cats
					}),
				activityProvider = new EFMatCancellationMockTrialActivityProvider().SelectActivityID("mock")
			};
		}
	}
	
	/// <summary>
	/// Mixed variant: DogsAndCats stimType and mock trial, with the "dogsAndCatsRemedial" dataset.
	/// </summary>
	public class EFMatCancellationDogsAndCatsRemedialTaskBuilder : EFMatCancellationRemedialTaskBuilder
	{
		public override ITask BuildTask()
		{
			_taskConfig.stimType = EFMatCancellationTaskConfig.StimType.DogsAndCats;
			return base.BuildTask();
		}
		protected override EFMatCancellationDataset UseDataset(EFMatCancellationDataSource dataSource)
		{
			return dataSource.DatasetWithKey("dogsAndCatsRemedial");
		}
		
		protected override ITaskActivityConfig UseTaskIntroConfig()
		{
			return new MockTrialActivityIntroConfig
			{
				infoViewConfig = new EFMatCancellationInfoViewConfig
				{
					title = "Let’s try that again.",
					body = "From left to right, tap on the matching dogs and cats.",
					buttonLabel = "",
					isDog = true,
					isCat = true,
					helpTest = "Select cats and dogs like this"
				},
				waitForClickToBegin = false,
				autoPlayDelay = 0f,
				activityControlsUFO = true,
				activityViewElements = _viewElements.mockTrialIntroViewElements,
				mockTrialProvider = new EFMatCancellationMockTrialProvider()
					.SetViewElements(_viewElements.mockTrialViewElements)
					.SetConfig(new EFMatCancellationMockTrialViewConfig
					{
						mockTrialType = EFMatCancellationMockTrialViewConfig.MockTrialType.DogsAndCats
					}),
				activityProvider = new EFMatCancellationMockTrialActivityProvider().SelectActivityID("mock")
			};
		}
	}

	/// <summary>
	/// Practice form of the assessment build, with the same BuildTask. Feedback is turned on in the
	/// task config and the response view, there is no timer, and the responder cannot time out.
	/// </summary>
	public class EFMatCancellationPracticeTaskBuilder : EFMatCancellationAssessmentTaskBuilder
	{
		/// <summary>
		/// Adds nothing to the base version. The inherited assessment BuildTask calls
		/// EFMatCancellationBaseTaskBuilder.BaseBuilder directly, so this override does not run on
		/// that path.
		/// </summary>
		protected override GeneralTaskBuilder BaseBuilder()
		{
			var builder = base.BaseBuilder();
			return builder;
		}
		
		// ======== PROTECTED Functions ========
		
		protected override EFMatCancellationDataset UseDataset(EFMatCancellationDataSource dataSource)
		{
			return dataSource.DatasetWithKey("practice");
		}

		protected override GeneralTask UseTask()
		{
			return new EFMatCancellationPracticeTask();
		}
		
		/// <summary>
		/// Runs inside the base BaseBuilder, before BuildTask calls SetTaskConfig, so the flag is
		/// already in the config the builder receives.
		/// </summary>
		protected override void ChangeTaskConfig()
		{
			_taskConfig.showFeedback = true;
		}

		/// <summary>
		/// The timer is off; timerDuration 0 goes with usingTimer false.
		/// </summary>
		protected override EFMatCancellationTaskViewConfig UseTaskViewConfig()
		{
			return new EFMatCancellationTaskViewConfig
			{
				usingTimer = false, 
				timerDuration = 0f
			};
		}
		
		protected override GeneralTaskResponder UseResponder()
		{
			return new EFMatCancellationResponder();
		}
		
		/// <summary>
		/// canTimeout is false here, where the base builder sets it true. timingConfig becomes null
		/// if the given config is not an EFMatCancellationTimingConfig.
		/// </summary>
		protected override GeneralTaskResponderConfig UseResponderConfig(ITaskTimingConfig timingConfig = null)
		{
			return new EFMatCancellationResponderConfig
			{
				timingConfig = timingConfig as EFMatCancellationTimingConfig,
				canTimeout = false
			};
		}
		
		protected override EFMatCancellationResponseViewConfig UseResponseViewConfig()
		{
			return new EFMatCancellationResponseViewConfig
			{
				showFeedback = true
			};
		}
		
		protected override ITaskActivity UseTaskIntro()
		{
			return new MockTrialActivityIntro();
		}

		protected override ITaskActivityConfig UseTaskIntroConfig()
		{
			return new MockTrialActivityIntroConfig
			{
				infoViewConfig = new EFMatInfoViewConfig
				{
					title = "Your turn!", 
					body = "Watch out, the rules will change now! Sometimes you will match by color and other times by shape. Be fast and accurate. ",
					buttonLabel = ""
				},
				waitForClickToBegin = false,
				autoPlayDelay = 0f,
				activityControlsUFO = true,
				activityViewElements = _viewElements.mockTrialIntroViewElements,
				mockTrialProvider = new EFMatCancellationMockTrialProvider()
					.SetViewElements(_viewElements.mockTrialViewElements)
					.SetConfig(new EFMatCancellationMockTrialViewConfig
					{
						mockTrialType = EFMatCancellationMockTrialViewConfig.MockTrialType.DogsAndCats
					})
			};
		}
		
		protected override ITaskView UseTaskIntroView()
		{
			return new MockTrialActivityIntroView();
		}
	}

	/// <summary>
	/// Mixed practice: DogsAndCats stimType, the "dogsAndCatsPractice" dataset and a mixed intro
	/// with the "mock" activity provider.
	/// </summary>
	public class EFMatCancellationDogsAndCatsPracticeTaskBuilder : EFMatCancellationPracticeTaskBuilder
	{
		public override ITask BuildTask()
		{
			_taskConfig.stimType = EFMatCancellationTaskConfig.StimType.DogsAndCats;
			return base.BuildTask();
		}
		
		protected override EFMatCancellationDataset UseDataset(EFMatCancellationDataSource dataSource)
		{
			return dataSource.DatasetWithKey("dogsAndCatsPractice");
		}

		protected override ITaskActivityConfig UseTaskIntroConfig()
		{
			return new MockTrialActivityIntroConfig
			{
				infoViewConfig = new EFMatCancellationInfoViewConfig
				{
					title = "Your turn to practice.", 
					body = "From left to right, tap on the matching dogs and cats.",
					buttonLabel = "",
					isDog = true,
					isCat = true,
					helpTest = "Select cats and dogs like this"
				},
				waitForClickToBegin = false,
				autoPlayDelay = 0f,
				activityControlsUFO = true,
				activityViewElements = _viewElements.mockTrialIntroViewElements,
				mockTrialProvider = new EFMatCancellationMockTrialProvider()
					.SetViewElements(_viewElements.mockTrialViewElements)
					.SetConfig(new EFMatCancellationMockTrialViewConfig
					{
						mockTrialType = EFMatCancellationMockTrialViewConfig.MockTrialType.DogsAndCats
					}),
				activityProvider = new EFMatCancellationMockTrialActivityProvider().SelectActivityID("mock")
			};
		}
	}
	
	/// <summary>
	/// Only the dataset key changes; the intro and practice settings are inherited.
	/// </summary>
	public class EFMatCancellationFirstPracticeTaskBuilder : EFMatCancellationPracticeTaskBuilder
	{
		protected override EFMatCancellationDataset UseDataset(EFMatCancellationDataSource dataSource)
		{
			return dataSource.DatasetWithKey("firstPractice");
		}
	}

	/// <summary>
	/// Overrides the dataset again, so the "firstPractice" key is not used by this builder.
	/// </summary>
	public class EFMatCancellationDogsFirstPracticeTaskBuilder : EFMatCancellationFirstPracticeTaskBuilder
	{
		public override ITask BuildTask()
		{
			_taskConfig.stimType = EFMatCancellationTaskConfig.StimType.Dogs;
			return base.BuildTask();
		}
		
		protected override EFMatCancellationDataset UseDataset(EFMatCancellationDataSource dataSource)
		{
			return dataSource.DatasetWithKey("dogsFirstPractice");
		}
		
		protected override ITaskActivityConfig UseTaskIntroConfig()
		{
			return new MockTrialActivityIntroConfig
			{
				infoViewConfig = new EFMatCancellationInfoViewConfig
				{
					title = "Your turn to practice.", 
					body = "From left to right, tap on the matching dogs.",
					buttonLabel = "",
					isDog = true,
					isCat = false,
					helpTest = "Select dogs like this"
				},
				waitForClickToBegin = false,
				autoPlayDelay = 0f,
				activityControlsUFO = true,
				activityViewElements = _viewElements.mockTrialIntroViewElements,
				mockTrialProvider = new EFMatCancellationMockTrialProvider()
					.SetViewElements(_viewElements.mockTrialViewElements)
					.SetConfig(new EFMatCancellationMockTrialViewConfig
					{
						mockTrialType = EFMatCancellationMockTrialViewConfig.MockTrialType.Dogs
					}),
				activityProvider = new EFMatCancellationMockTrialActivityProvider().SelectActivityID("mock")
			};
		}
	}
	
	/// <summary>
	/// Tutorial builder: a zero-count sequence and an EFMatCancellationTutorialTask with tutorial
	/// stimulus and response views but no task view or responder. The intro's text and activity
	/// elements come from three virtual hooks that the subclasses override.
	/// </summary>
	public class EFMatCancellationTutorialTaskBuilder : EFMatCancellationBaseTaskBuilder
	{
		protected override GeneralTaskBuilder BaseBuilder()
		{
			// No data source or dataset is read; the task config goes in as it stands after
			// ChangeTaskConfig.
			var builder = base.BaseBuilder();
			builder.SetTaskConfig(_taskConfig);

			var count = 0;
			builder.SetAlgorithmConfig(UseSimpleSequenceAlgorithmConfig(count));
			return builder;
		}
		
		protected override GeneralTask UseTask()
		{
			return new EFMatCancellationTutorialTask();
		}
		
		protected override GeneralTaskView UseTaskView()
		{
			return null;
		}

		protected override GeneralTaskView UseStimulusView()
		{
			return new EFMatTutorialStimulusView();
		}

		protected override GeneralTaskResponseView UseResponseView()
		{
			return new EFMatTutorialResponseView();
		}

		protected override GeneralTaskResponder UseResponder()
		{
			return null;
		}
		
		protected override ITaskViewElements UseTaskViewElements()
		{
			return _viewElements.tutorialViewElements;
		}
		
		/// <summary>
		/// Stimulus and response elements come from the task's view elements, even though the
		/// task-level elements are the tutorial ones.
		/// </summary>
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
			return new MockTrialActivityIntro();
		}

		/// <summary>
		/// This info view shows a button label and sets autoContinueAfterDelay to false. The mock
		/// trial type stays DogsAndCats whichever subclass supplies the text and elements.
		/// </summary>
		protected override ITaskActivityConfig UseTaskIntroConfig()
		{
			return new MockTrialActivityIntroConfig
			{
				infoViewConfig = new EFMatInfoViewConfig
				{
					title = TutorialTitle(),
					body = TutorialBody(),
					buttonLabel = "Let's Go!",
					autoContinueAfterDelay = false
				},
				waitForClickToBegin = false,
				autoPlayDelay = 0f,
				activityControlsUFO = true,
				activityViewElements = TutorialElements(),
				mockTrialProvider = new EFMatCancellationMockTrialProvider()
					.SetViewElements(_viewElements.mockTrialViewElements)
					.SetConfig(new EFMatCancellationMockTrialViewConfig
					{
						mockTrialType = EFMatCancellationMockTrialViewConfig.MockTrialType.DogsAndCats
					}),
				activityProvider = new EFMatCancellationMockTrialActivityProvider()
			};
		}
		
		protected override ITaskView UseTaskIntroView()
		{
			return new MockTrialActivityIntroView();
		}
		
		protected override ITaskViewElements UseTaskIntroViewElements()
		{
			return _viewElements.introViewElements;
		}
		
		// ======== PROTECTED Functions ========
		
		protected virtual string TutorialTitle()
		{
			return "DOG Tutorial";
		}

		protected virtual string TutorialBody()
		{
			return "Dog tutorial body";
		}

		protected virtual EFMatTroActivityViewElements TutorialElements()
		{
			return _viewElements.mockTrialTutorialViewElements;
		}	
	}
	
	/// <summary>
	/// Root of the cancellation builders. It supplies the cancellation task, trial, stimulus and
	/// response views, responder, loggers and accumulator, plus typed casts of the inherited
	/// config, timing, view elements and data source. Several hooks return null (view elements,
	/// outro view, item configurator) until a subclass overrides them.
	/// </summary>
	public class EFMatCancellationBaseTaskBuilder : EFMatTaskBuilder
	{
		/// <summary>
		/// Each cast yields null on a type mismatch, and _timingConfig also throws if _taskConfig
		/// itself is null.
		/// </summary>
		protected EFMatCancellationTaskConfig _taskConfig => TaskConfig as EFMatCancellationTaskConfig;
		protected EFMatCancellationTimingConfig _timingConfig => _taskConfig.TimingConfig as EFMatCancellationTimingConfig;
		protected EFMatCancellationTaskControllerViewElements _viewElements => ViewElements as EFMatCancellationTaskControllerViewElements;

		protected EFMatCancellationDataSource _dataSource => DataSource as EFMatCancellationDataSource;

		/// <summary>
		/// Sets the algorithm and both view configs, then runs ChangeTaskConfig. All three config
		/// hooks are virtual, so subclass versions run even when this method is reached through
		/// base.
		/// </summary>
		protected override GeneralTaskBuilder BaseBuilder()
		{
			var builder = base.BaseBuilder();
			builder.SetAlgorithm(UseSimpleSequenceAlgorithm());
			// UseTaskViewConfig reads the timing config, so TaskConfig and its TimingConfig must
			// be set before this method runs.
			builder.SetTaskViewConfig(UseTaskViewConfig());
			builder.SetResponseViewConfig(UseResponseViewConfig());
			// Runs last here but before subclasses call SetTaskConfig, so any change to
			// _taskConfig reaches the builder.
			ChangeTaskConfig();
			return builder;
		}
		
		protected virtual void ChangeTaskConfig()
		{
		}
		
		protected override GeneralTask UseTask()
		{
			return new EFMatCancellationTask();
		}
		
		protected override GeneralTaskView UseTaskView()
		{
			return new EFMatCancellationTaskView();
		}

		/// <summary>
		/// The timer is on with the single block length; the mixed assessment and practice builders
		/// override this.
		/// </summary>
		protected virtual EFMatCancellationTaskViewConfig UseTaskViewConfig()
		{
			return new EFMatCancellationTaskViewConfig
			{
				usingTimer = true,
				timerDuration = _timingConfig.singleBlockLength
			};
		}
		
		protected override ITaskViewElements UseTaskViewElements()
		{
			return null;
		}
		
		protected override GeneralTaskTrial UseTrial()
		{
			return new EFMatCancellationTaskTrial();
		}
		protected override GeneralTaskView UseStimulusView()
		{
			return new EFMatCancellationStimulusView();
		}
		
		protected override ITaskViewElements UseStimulusViewElements()
		{
			return null;
		}
		
		protected override GeneralTaskResponder UseResponder()
		{
			return new EFMatCancellationResponder();
		}

		/// <summary>
		/// Timeouts are allowed here; the practice builder turns them off.
		/// </summary>
		protected override GeneralTaskResponderConfig UseResponderConfig(ITaskTimingConfig timingConfig = null)
		{
			return new EFMatCancellationResponderConfig
			{
				timingConfig = timingConfig as EFMatCancellationTimingConfig,
				canTimeout = true
			};
		}

		protected override GeneralTaskResponseView UseResponseView()
		{
			return new EFMatCancellationResponseView();
		}
		
		protected virtual EFMatCancellationResponseViewConfig UseResponseViewConfig()
		{
			return new EFMatCancellationResponseViewConfig
			{
				showFeedback = false
			};
		}
		
		protected override ITaskViewElements UseResponseViewElements()
		{
			return null;
		}
		
		protected override GeneralTaskTrialLogger UseTrialLogger()
		{
			return new EFMatCancellationTrialLogger();
		}
		
		protected override GeneralTaskSummaryLogger UseSummaryLogger()
		{
			return new EFMatCancellationSummaryLogger();
		}
		
		protected override GeneralTaskAccumulator UseAccumulator()
		{
			return new EFMatCancellationAccumulator();
		}

		/// <summary>
		/// Returns null, so any builder that uses the assessment BuildTask must override it, or
		/// reading the dataset's Count throws.
		/// </summary>
		protected virtual EFMatCancellationDataset UseDataset(EFMatCancellationDataSource dataSource)
		{
			return null;
		}

		protected override ITaskActivity UseTaskIntro()
		{
			return new MockTrialActivityIntro();
		}

		/// <summary>
		/// An empty intro config; most builders in this file override it with text and a mock trial
		/// provider.
		/// </summary>
		protected override ITaskActivityConfig UseTaskIntroConfig()
		{
			return new MockTrialActivityIntroConfig();
		}
	
		protected override ITaskView UseTaskIntroView()
		{
			return new MockTrialActivityIntroView();
		}
		
		protected override ITaskViewElements UseTaskIntroViewElements()
		{
			return _viewElements.introViewElements;
		}
		
		protected override ITaskView UseTaskOutroView()
		{
			return null;
		}
		
		// ======== PROTECTED Functions ========

		protected override ITaskItemConfigurator UseItemConfigurator()
		{
			return null;
		}
		
		protected override ITaskItemConfiguratorConfig UseTaskItemConfiguratorConfig()
		{
			return null;
		}

		/// <summary>
		/// The key is not used; each call returns a new configurator.
		/// </summary>
		protected virtual EFMatCancellationItemConfigurator ItemConfiguratorWithKey(string stimTypeKey)
		{
			return new EFMatCancellationItemConfigurator();
		}

		protected virtual EFMatCancellationItemConfiguratorConfig ItemConfiguratorConfig(EFMatCancellationDataset dataset)
		{
			return new EFMatCancellationItemConfiguratorConfig
			{
				dataset = dataset
			};
		}
		
		/// <summary>
		/// DogsAndCats maps to "dogsAndCats", and any other StimSetType maps to "max". The initial
		/// null is always overwritten.
		/// </summary>
		protected virtual string StimSetToKey(EFMatCancellationTaskConfig.StimSetType stimSetType)
		{
			string retval = null;
			if (stimSetType == EFMatCancellationTaskConfig.StimSetType.DogsAndCats)
			{
				retval = "dogsAndCats";
			}
			else
			{
				retval = "max";
			}
			return retval;
		}
	}
}
