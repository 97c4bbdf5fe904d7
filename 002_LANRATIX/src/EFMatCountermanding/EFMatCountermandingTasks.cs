/*
 * Assembles the ordered task list for the countermanding game from configuration flags. BuildTasks
 * first creates one shared data source, then adds either a single task-only task or a sequence of
 * splash, target, non-target and mixed stages. Each stage comes from a dedicated builder that
 * receives the data source, a shallow copy of the task config and the view elements. The builders
 * share one base builder through three roots: assessment (with practice, remedial, target,
 * non-target and task-only variants below it), splash and tutorial. Subclasses mostly swap the
 * dataset key, the task type and the intro text, and each assessment stage built overwrites
 * AssessmentTask.
 */
using EFCT.Codable;
using EFMat;
using EFMatCongruency;
using EFTracking;
using E7.Native;
using FrostweepGames.Plugins.Native;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using TaskPattern;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace EFMatCountermanding {
  /// <summary>
  /// Reads TaskConfg and ViewElements, which the controller fills in its object initializer; every
  /// Build* helper also reads DataSource, so CreateDataSource has to run before any of them.
  /// </summary>
  public class EFMatCountermandingTasks : EFMatCongruencyTasks
  {
    /// <summary>
    /// The order of the Tasks.Add calls is the order of the stages: splash, target stream,
    /// non-target stream, mixed stream, then the mixed assessment. With every flag on this adds 13
    /// tasks (1 + 4 + 4 + 3 + 1); with every flag off and taskOnly false it adds 2, the splash and
    /// the mixed assessment.
    /// </summary>
    public override void BuildTasks() {
      Debug.Log("[EFMatCountermandingTasks] BuildTasks\n");

      // Replaces the task list with a fresh empty one before any stage is added.
      _tasks = new List<TaskPattern.ITask>();

      // Has to come first because every builder below is handed DataSource, and the data source
      // config mirrors the same enable flags checked below.
      CreateDataSource();

      // Task-only mode yields exactly one task from the task-only builder on the "taskOnly"
      // dataset; this path never assigns AssessmentTask.
      if (TaskConfg.taskOnly) {
        // Early return - only build main task and no assessments or instructions
        BuildTaskOnly();
        return;
      }


      // Splash
      BuildSplash();

      // The 2 streams
      if (TaskConfg.enableTargetTutorial) {
        // Tutorial stages have no counterpart flag in the data source config, so their flags only
        // decide whether the stage is built.
        BuildTargetTutorial();
      }
      if (TaskConfg.enableTargetPractice) {
        BuildTargetPractice();
        // Remedial is nested under practice, so enabling remedial with practice off builds no
        // remedial stage; the non-target and mixed streams follow the same nesting.
        if (TaskConfg.enableTargetRemedial) {
          BuildTargetRemedial();
        }
      }
      // Assessments do not depend on the tutorial or practice flags of their stream.
      if (TaskConfg.enableTargetAssessment) {
        BuildTargetAssessment();
      }
      if (TaskConfg.enableNonTargetTutorial) {
        BuildNonTargetTutorial();
      }
      if (TaskConfg.enableNonTargetPractice) {
        BuildNonTargetPractice();
        if (TaskConfg.enableNonTargetRemedial) {
          BuildNonTargetRemedial();
        }
      }
      if (TaskConfg.enableNonTargetAssessment) {
        BuildNonTargetAssessment();
      }

      // Mixed
      if (TaskConfg.enableMixedTutorial) {
        BuildTutorial();
      }
      if (TaskConfg.enableMixedPractice) {
        BuildPractice();
        if (TaskConfg.enableMixedRemedial) {
          BuildRemedial();
        }
      }
      // Built unconditionally and last, so on this path AssessmentTask ends up as whatever
      // LastTask returns for the mixed assessment, even if target or non-target assessments were
      // recorded earlier.
      BuildAssessment();
    }

    /// <summary>
    /// The task-only builder inherits the assessment BuildTask flow but returns null for the intro
    /// activity, its config, its view and its view elements.
    /// </summary>
    void BuildTaskOnly() {
      Tasks.Add(new EFMatCountermandingTaskOnlyTaskBuilder {
        DataSource = DataSource,
        TaskConfig = ShallowCloneConfig(TaskConfg),
        ViewElements = ViewElements,
        BuilderConfig = null
      }.BuildTask());
    }

    /// <summary>
    /// The splash builder sets no dataset or stimulus set on its config and uses a non-shufflable
    /// end of 0.
    /// </summary>
    void BuildSplash() {
      Tasks.Add(new EFMatCountermandingSplashTaskBuilder {
          DataSource = DataSource,
          TaskConfig = ShallowCloneConfig(TaskConfg),
          ViewElements = ViewElements,
          BuilderConfig = null
        }.BuildTask());
    }

    /// <summary>
    /// The target-stream builders differ from their mixed counterparts mainly in dataset key, mock
    /// trial type and intro text.
    /// </summary>
    void BuildTargetTutorial() {
      Tasks.Add(new EFMatCountermandingTargetTutorialBuilder {
        DataSource = DataSource,
        TaskConfig = ShallowCloneConfig(TaskConfg),
        ViewElements = ViewElements,
        BuilderConfig = null
      }.BuildTask());
    }

    void BuildTargetPractice() {
      Tasks.Add(new EFMatCountermandingTargetPracticeBuilder {
        DataSource = DataSource,
        TaskConfig = ShallowCloneConfig(TaskConfg),
        ViewElements = ViewElements,
        BuilderConfig = null
      }.BuildTask());
    }

    void BuildTargetRemedial() {
      Tasks.Add(new EFMatCountermandingTargetRemedialTaskBuilder { 
        DataSource = DataSource,
        TaskConfig = ShallowCloneConfig(TaskConfg),
        ViewElements = ViewElements,
        BuilderConfig = null
      }.BuildTask());
    }

    void BuildTargetAssessment() {
      Tasks.Add(new EFMatCountermandingTargetAssessmentTaskBuilder {
        DataSource = DataSource,
        TaskConfig = ShallowCloneConfig(TaskConfg),
        ViewElements = ViewElements,
        BuilderConfig = null
      }.BuildTask());
      // Holds only until a later assessment stage in BuildTasks overwrites it.
      AssessmentTask = LastTask();
    }

    void BuildNonTargetTutorial() {
      Tasks.Add(new EFMatCountermandingNonTargetTutorialTaskBuilder {
        DataSource = DataSource,
        TaskConfig = ShallowCloneConfig(TaskConfg),
        ViewElements = ViewElements,
        BuilderConfig = null
      }.BuildTask());
    }

    void BuildNonTargetPractice() {
      Tasks.Add(new EFMatCountermandingNonTargetPracticeTaskBuilder {
        DataSource = DataSource,
        TaskConfig = ShallowCloneConfig(TaskConfg),
        ViewElements = ViewElements,
        BuilderConfig = null
      }.BuildTask());
    }

    void BuildNonTargetRemedial() {
      Tasks.Add(new EFMatCountermandingNonTargetRemedialTaskBuilder {
        DataSource = DataSource,
        TaskConfig = ShallowCloneConfig(TaskConfg),
        ViewElements = ViewElements,
        BuilderConfig = null
      }.BuildTask());
    }

    void BuildNonTargetAssessment() {
      Tasks.Add(new EFMatCountermandingNonTargetAssessmentTaskBuilder {
        DataSource = DataSource,
        TaskConfig = ShallowCloneConfig(TaskConfg),
        ViewElements = ViewElements,
        BuilderConfig = null
      }.BuildTask());
      // Overwrites any target assessment recorded above; the mixed assessment built last
      // overwrites this in turn.
      AssessmentTask = LastTask();
    }

    void BuildTutorial() {
      Tasks.Add(new EFMatCountermandingTutorialTaskBuilder{
              DataSource = DataSource, 
              TaskConfig = ShallowCloneConfig(TaskConfg),
              ViewElements = ViewElements,
              BuilderConfig = null}.BuildTask());
    }

    void BuildPractice() {
      Tasks.Add(new EFMatCountermandingPracticeTaskBuilder{
              DataSource = DataSource, 
              TaskConfig = ShallowCloneConfig(TaskConfg),
              ViewElements = ViewElements,
              BuilderConfig = null}.BuildTask());
    }

    void BuildRemedial() {
      Tasks.Add(new EFMatCountermandingRemedialTaskBuilder{
              DataSource = DataSource, 
              TaskConfig = ShallowCloneConfig(TaskConfg),
              ViewElements = ViewElements,
              BuilderConfig = null}.BuildTask());
    }

    void BuildAssessment() {
      Tasks.Add(new EFMatCountermandingAssessmentTaskBuilder{
              DataSource = DataSource, 
              TaskConfig = ShallowCloneConfig(TaskConfg),
              ViewElements = ViewElements,
              BuilderConfig = null}.BuildTask());
      AssessmentTask = LastTask();
    }

    /// <summary>
    /// Returns the most recently added task; every caller has just added one, so Last never sees an
    /// empty list, and the as cast yields null if that task is not an EFMatCountermandingTask.
    /// </summary>
    EFMatCountermandingTask LastTask() {
      return Tasks.Last() as EFMatCountermandingTask;
    }

    /// <summary>
    /// Copies the enable flags and round counts from TaskConfg, plus the stimulus sets from the
    /// view elements, into one data source config, then stores the configured source in DataSource.
    /// Tutorial flags are not passed, and the mixed assessment has no flag of its own.
    /// </summary>
    protected override void CreateDataSource() {
      Debug.Log("[EFMatCountermandingTasks] CreateDataSource\n");

      EFMatCountermandingDataSource dataSource = new EFMatCountermandingDataSource();
      // The four numMixedPractice* and four numMixed* counts use the same left/right and
      // target/non-target split as the four CreateTrials parameters of the mixed dataset classes.
      dataSource.Configure(new EFMatCountermandingDataSourceConfig {
        taskOnly = TaskConfg.taskOnly,
        enableTargetPractice = TaskConfg.enableTargetPractice,
        enableTargetRemedial = TaskConfg.enableTargetRemedial,
        enableTargetAssessment = TaskConfg.enableTargetAssessment,
        enableNonTargetPractice = TaskConfg.enableNonTargetPractice,
        enableNonTargetRemedial = TaskConfg.enableNonTargetRemedial,
        enableNonTargetAssessment = TaskConfg.enableNonTargetAssessment,
        enableMixedPractice = TaskConfg.enableMixedPractice,
        enableMixedRemedial = TaskConfg.enableMixedRemedial,
        stimulusSets = ViewElements.stimulusSets,
        numPracticeRoundsEachSide = TaskConfg.numPracticeRoundsEachSide,
        numTrainingRoundsEachSide = TaskConfg.numTrainingRoundsEachSide,
        numMixedPracticeLeftTargetRounds = TaskConfg.numMixedPracticeLeftTargetRounds,
        numMixedPracticeRightTargetRounds = TaskConfg.numMixedPracticeRightTargetRounds,
        numMixedPracticeLeftNonTargetRounds = TaskConfg.numMixedPracticeLeftNonTargetRounds,
        numMixedPracticeRightNonTargetRounds = TaskConfg.numMixedPracticeRightNonTargetRounds,
        numMixedLeftTargetRounds = TaskConfg.numMixedLeftTargetRounds,
        numMixedRightTargetRounds = TaskConfg.numMixedRightTargetRounds,
        numMixedLeftNonTargetRounds = TaskConfg.numMixedLeftNonTargetRounds,
        numMixedRightNonTargetRounds = TaskConfg.numMixedRightNonTargetRounds
      });
      DataSource = dataSource;
    }

    /// <summary>
    /// Each Build* helper calls this, so builders receive the result of EFMatCloneUtil.ShallowClone
    /// rather than TaskConfg itself. With a shallow clone, reference-typed fields inside the config
    /// still point at the same objects. The method is virtual so a subclass can change how the copy
    /// is made.
    /// </summary>
    protected virtual EFMatCongruencyTaskConfig ShallowCloneConfig(EFMatCongruencyTaskConfig taskConfg) {
      return EFMatCloneUtil.ShallowClone(taskConfg); 
    }
  }




  


  /// <summary>
  /// Most stage builders inherit this BuildTask unchanged: practice, remedial, target, non-target
  /// and task-only. They override only hooks such as UseDataset and the intro config.
  /// </summary>
  public class EFMatCountermandingAssessmentTaskBuilder : EFMatCountermandingBaseTaskBuilder
  {
    /// <summary>
    /// Fills the config in dependency order. dataSource comes first because UseDataset reads it
    /// from the config, then the dataset and the stimulus set are set. Only then is the config
    /// handed over, and the item configurator config and the algorithm config are both derived from
    /// the chosen dataset.
    /// </summary>
    public override TaskPattern.ITask BuildTask() {
      var baseTaskBuilder = BaseBuilder();
      _taskConfig.dataSource = _dataSource;
      // Virtual dispatch chooses the key here; for example, a target practice builder resolves
      // "targetpractice". If DatasetWithKey returns null, reading Count below throws.
      _taskConfig.dataset = UseDataset(_taskConfig.dataSource);
      string stimulusSetKey = "default";
      // Every stage built through this method uses the stimulus set registered under "default".
      _taskConfig.stimulusSet = _dataSource.StimulusSetWithKey(stimulusSetKey);
      baseTaskBuilder.SetTaskConfig(_taskConfig);
      string configuratorKey = "";
      baseTaskBuilder.SetItemConfigurator(ItemConfiguratorWithKey(configuratorKey));
      baseTaskBuilder.SetItemConfiguratorConfig(ItemConfiguratorConfig(_taskConfig.dataset));

      // Passes the dataset's full count as the non-shufflable end; for a 24-trial dataset the
      // value is 24, so the range spans every trial, whereas the splash and tutorial builders pass
      // 0.
      int nonShufflableEnd = _taskConfig.dataset.Count;
      baseTaskBuilder.SetAlgorithmConfig(UseSimpleSequenceAlgorithmConfig(nonShufflableEnd));
      // BuilderConfig is null for every builder created in BuildTasks.
      return baseTaskBuilder.Build(BuilderConfig);
    }

    /// <summary>
    /// This is the same string the mixed assessment dataset class assigns to its DatasetId.
    /// </summary>
    protected override EFMatCongruencyDataset UseDataset(EFMatCongruencyDataSource dataSource) {
      return dataSource.DatasetWithKey("mixedassessment");
    }

    /// <summary>
    /// Task, stimulus and response view elements all come from the main taskViewElements; the
    /// tutorial builder reuses the stimulus and response sets but swaps in the tutorial task view
    /// elements.
    /// </summary>
    protected override ITaskViewElements UseTaskViewElements() {
      return _viewElements.taskViewElements;
    }

    protected override ITaskViewElements UseStimulusViewElements() {
      return _viewElements.taskViewElements.stimulusViewElements;
    }

    protected override ITaskViewElements UseResponseViewElements() {
      return _viewElements.taskViewElements.responseViewElements;
    }


      protected override ITaskActivity UseTaskIntro() {
      return new MockTrialActivityIntro();
    }

    /// <summary>
    /// Starts with waitForClickToBegin off and no autoplay delay, and sets the mock-trial provider
    /// to type Mixed, matching instruction text that covers both alien colours.
    /// </summary>
    protected override TaskPattern.ITaskActivityConfig UseTaskIntroConfig() {
      return new MockTrialActivityIntroConfig {
        infoViewConfig = new EFMatInfoViewConfig {
          title = "Yellow and Blue Alien Game",
          body = "If you see a yellow alien, tap on the same side.\nIf you see a blue alien, tap on the opposite side." +
                  "\nBe fast and accurate.",
          buttonLabel = ""
        },
        waitForClickToBegin = false,
        autoPlayDelay = 0f,
        activityControlsUFO = true,
        activityViewElements = _viewElements.mockTrialIntroViewElements,
        mockTrialProvider = new EFMatCountermandingMockTrialProvider().SetViewElements(_viewElements.mockTrialViewElements).
          SetConfig(new EFMatCountermandingMockTrialViewConfig {
            mockTrialType = EFMatCountermandingMockTrialViewConfig.MockTrialType.Mixed
          })
      };
    }

    protected override ITaskView UseTaskIntroView() {
      return new MockTrialActivityIntroView();
    }

    protected override ITaskViewElements UseTaskIntroViewElements() {
      return _viewElements.introViewElements;
    }
  }

  /// <summary>
  /// Reuses the mixed assessment BuildTask flow; only the dataset key and the intro (Nontarget mock
  /// trial, opposite-side text) change.
  /// </summary>
  public class EFMatCountermandingNonTargetAssessmentTaskBuilder : EFMatCountermandingAssessmentTaskBuilder
  {
    protected override EFMatCongruencyDataset UseDataset(EFMatCongruencyDataSource dataSource) {
      return dataSource.DatasetWithKey("nontargetassessment");
    }

    protected override TaskPattern.ITaskActivityConfig UseTaskIntroConfig() {
      return new MockTrialActivityIntroConfig {
        infoViewConfig = new EFMatInfoViewConfig {
          title = "Blue Alien Game",
          body = "Tap on the opposite side. Be fast and accurate.",
          buttonLabel = ""
        },
        waitForClickToBegin = false,
        autoPlayDelay = 0f,
        activityControlsUFO = true,
        activityViewElements = _viewElements.mockTrialIntroViewElements,
        mockTrialProvider = new EFMatCountermandingMockTrialProvider().SetViewElements(_viewElements.mockTrialViewElements).
          SetConfig(new EFMatCountermandingMockTrialViewConfig {
            mockTrialType = EFMatCountermandingMockTrialViewConfig.MockTrialType.Nontarget
          })
      };
    }
  }

  /// <summary>
  /// Inherits the feedback stimulus view from the mixed practice builder but runs the single-stream
  /// practice task on the "nontargetpractice" dataset.
  /// </summary>
  public class EFMatCountermandingNonTargetPracticeTaskBuilder : EFMatCountermandingPracticeTaskBuilder
  {
    protected override EFMatCongruencyDataset UseDataset(EFMatCongruencyDataSource dataSource) {
      return dataSource.DatasetWithKey("nontargetpractice");
    }

    protected override GeneralTask UseTask() {
      return new EFMatCountermandingPracticeSingleTask();
    }

    protected override TaskPattern.ITaskActivityConfig UseTaskIntroConfig() {
      return new MockTrialActivityIntroConfig {
        infoViewConfig = new EFMatInfoViewConfig {
          title = "Your turn to practice.",
          body = "Tap on the opposite side.",
          buttonLabel = ""
        },
        waitForClickToBegin = false,
        autoPlayDelay = 0f,
        activityControlsUFO = true,
        activityViewElements = _viewElements.mockTrialIntroViewElements,
        mockTrialProvider = new EFMatCountermandingMockTrialProvider().SetViewElements(_viewElements.mockTrialViewElements).
          SetConfig(new EFMatCountermandingMockTrialViewConfig {
            mockTrialType = EFMatCountermandingMockTrialViewConfig.MockTrialType.Nontarget
          })
      };
    }
  }

  /// <summary>
  /// Runs the same remedial task type as its parent and differs only in the dataset key and the
  /// Nontarget intro; BuildTasks adds it only when non-target practice is enabled too.
  /// </summary>
  public class EFMatCountermandingNonTargetRemedialTaskBuilder : EFMatCountermandingRemedialTaskBuilder
  {
    protected override EFMatCongruencyDataset UseDataset(EFMatCongruencyDataSource dataSource) {
      return dataSource.DatasetWithKey("nontargetremedial");
    }

    protected override GeneralTask UseTask() {
      return new EFMatCountermandingRemedialTask();
    }

    protected override TaskPattern.ITaskActivityConfig UseTaskIntroConfig() {
      return new MockTrialActivityIntroConfig {
        infoViewConfig = new EFMatInfoViewConfig {
          title = "Let's try again!",
          body = "When you see a blue alien, tap the button on the other side of the alien before time runs out.",
          buttonLabel = ""
        },
        waitForClickToBegin = false,
        autoPlayDelay = 0f,
        activityControlsUFO = true,
        activityViewElements = _viewElements.mockTrialIntroViewElements,
        mockTrialProvider = new EFMatCountermandingMockTrialProvider().SetViewElements(_viewElements.mockTrialViewElements).
          SetConfig(new EFMatCountermandingMockTrialViewConfig {
            mockTrialType = EFMatCountermandingMockTrialViewConfig.MockTrialType.Nontarget
          })
      };
    }
  }

  /// <summary>
  /// Supplies the tutorial template hooks for the blue-alien stream: the title, the body, a
  /// Nontarget mock trial and the mockTrialIcongruentTutorialViewElements set.
  /// </summary>
  public class EFMatCountermandingNonTargetTutorialTaskBuilder : EFMatCountermandingTutorialTaskBuilder
  {
    protected override string TutorialTitle() {
      return "Blue Alien";
    }

    protected override string TutorialBody() {
      return "Tap on the button that’s on the opposite side of the blue alien. I’ll show you";
    }

    protected override EFMatCountermandingMockTrialViewConfig UseMockTrialViewConfig() {
      return new EFMatCountermandingMockTrialViewConfig {
        mockTrialType = EFMatCountermandingMockTrialViewConfig.MockTrialType.Nontarget
      };
    }

    protected override EFMatTroActivityViewElements TutorialElements() => ((EFMatCountermandingTaskControllerViewElements)_viewElements).
      mockTrialIcongruentTutorialViewElements;
  }

  /// <summary>
  /// The mixed practice stage keeps the assessment BuildTask but swaps in the mixed practice task,
  /// the "mixedpractice" dataset and a stimulus view carrying practice feedback elements.
  /// </summary>
  public class EFMatCountermandingPracticeTaskBuilder : EFMatCountermandingAssessmentTaskBuilder
  {
    protected override GeneralTaskBuilder BaseBuilder() {
      return base.BaseBuilder();
    }

    protected override GeneralTask UseTask() {
      return new EFMatCountermandingPracticeMixedTask();
    }

    protected override EFMatCongruencyDataset UseDataset(EFMatCongruencyDataSource dataSource) {
      return dataSource.DatasetWithKey("mixedpractice");
    }

    /// <summary>
    /// Every builder derived from this one (all practice and remedial stages) gets this feedback
    /// stimulus view, while the assessment builders use the base implementation.
    /// </summary>
    protected override GeneralTaskView UseStimulusView() {
      return new EFMatCountermandingPracticeStimulusView {
        practiceFeedbackElements = _viewElements.practiceFeedbackElements
      };
    }

    protected override ITaskActivity UseTaskIntro() {
      return new MockTrialActivityIntro();
    }

    protected override TaskPattern.ITaskActivityConfig UseTaskIntroConfig() {
      return new MockTrialActivityIntroConfig {
        infoViewConfig = new EFMatInfoViewConfig {
          title = "Your turn to practice.",
          body = "If you see a yellow alien, tap on the same side. If you see a blue alien, tap on the opposite side.",
          buttonLabel = ""
        },
        waitForClickToBegin = false,
        autoPlayDelay = 0f,
        activityControlsUFO = true,
        activityViewElements = _viewElements.mockTrialIntroViewElements,
        mockTrialProvider = new EFMatCountermandingMockTrialProvider().SetViewElements(_viewElements.mockTrialViewElements).
          SetConfig(new EFMatCountermandingMockTrialViewConfig {
            mockTrialType = EFMatCountermandingMockTrialViewConfig.MockTrialType.Mixed
          })
      };
    }
  }

  /// <summary>
  /// The mixed remedial stage runs the remedial task on the "mixedremedial" dataset and inherits
  /// the feedback stimulus view from the practice builder.
  /// </summary>
  public class EFMatCountermandingRemedialTaskBuilder : EFMatCountermandingPracticeTaskBuilder
  {
    protected override GeneralTask UseTask() {
      return new EFMatCountermandingRemedialTask();
    }

    protected override EFMatCongruencyDataset UseDataset(EFMatCongruencyDataSource dataSource) {
      return dataSource.DatasetWithKey("mixedremedial");
    }

    protected override TaskPattern.ITaskActivityConfig UseTaskIntroConfig() {
      return new MockTrialActivityIntroConfig {
        infoViewConfig = new EFMatInfoViewConfig {
          title = "Let's try again!",
          body = "If you see a yellow alien, tap the button on the same side as the yellow alien, but if you see a blue alien, tap the button on the other side of the blue alien.",
          buttonLabel = ""
        },
        waitForClickToBegin = false,
        autoPlayDelay = 0f,
        activityControlsUFO = true,
        activityViewElements = _viewElements.mockTrialIntroViewElements,
        mockTrialProvider = new EFMatCountermandingMockTrialProvider().SetViewElements(_viewElements.mockTrialViewElements).
          SetConfig(new EFMatCountermandingMockTrialViewConfig {
            mockTrialType = EFMatCountermandingMockTrialViewConfig.MockTrialType.Mixed
          })
      };
    }
  }

  /// <summary>
  /// Derives directly from the base builder instead of the assessment builder, so it extends
  /// BaseBuilder with the config and a sequence algorithm whose non-shufflable end is 0, and it
  /// never assigns a dataset or stimulus set.
  /// </summary>
  public class EFMatCountermandingSplashTaskBuilder : EFMatCountermandingBaseTaskBuilder
  {
    protected override GeneralTaskBuilder BaseBuilder() {
      GeneralTaskBuilder baseTaskBuilder = base.BaseBuilder();

      baseTaskBuilder.SetTaskConfig(_taskConfig);
      int nonShufflableEnd = 0;
      baseTaskBuilder.SetAlgorithmConfig(UseSimpleSequenceAlgorithmConfig(nonShufflableEnd));

      return baseTaskBuilder;
    }

    protected override TaskPattern.GeneralTask UseTask() {
      return new EFMatSplashTask();
    }

    /// <summary>
    /// Leaves the task, stimulus and response views and the responder null, so this builder
    /// supplies only the intro parts.
    /// </summary>
    protected override GeneralTaskView UseTaskView() {
      return null;
    }

    protected override GeneralTaskView UseStimulusView() {
      return null;
    }

    protected override GeneralTaskResponseView UseResponseView() {
      return null;
    }

    protected override GeneralTaskResponder UseResponder() {
      return null;
    }

    /// <summary>
    /// Uses the tutorial view elements instead of the main task view elements.
    /// </summary>
    protected override ITaskViewElements UseTaskViewElements() {
      return _viewElements.tutorialViewElements;
    }

    protected override ITaskActivity UseTaskIntro() {
      return new MockTrialSplashActivityIntro();
    }

    /// <summary>
    /// Uses the splash view elements, a "Let's Go!" button label and a mock-trial provider with no
    /// SetConfig call, so this intro chooses no mock trial type.
    /// </summary>
    protected override TaskPattern.ITaskActivityConfig UseTaskIntroConfig() {
      return new MockTrialActivityIntroConfig {
        infoViewConfig = new EFMatInfoViewConfig {
          title = "Space Race",
          body = "...",
          buttonLabel = "Let's Go!"
        },
        waitForClickToBegin = false,
        autoPlayDelay = 0f,
        activityControlsUFO = true,
        activityViewElements = _viewElements.mockTrialSplashViewElements,
        mockTrialProvider = new EFMatCountermandingMockTrialProvider().SetViewElements(_viewElements.mockTrialViewElements),
      };
    }

    protected override ITaskView UseTaskIntroView() {
      return new MockTrialActivityIntroView();
    }

    protected override ITaskViewElements UseTaskIntroViewElements() {
      return _viewElements.introViewElements;
    }
  }

  /// <summary>
  /// The yellow-alien assessment uses the "target_assessment" key, which has an underscore unlike
  /// the other keys, and the data source must register exactly this string.
  /// </summary>
  public class EFMatCountermandingTargetAssessmentTaskBuilder : EFMatCountermandingAssessmentTaskBuilder
  {
    protected override EFMatCongruencyDataset UseDataset(EFMatCongruencyDataSource dataSource) {
      return dataSource.DatasetWithKey("target_assessment");
    }

    protected override TaskPattern.ITaskActivityConfig UseTaskIntroConfig() {
      return new MockTrialActivityIntroConfig {
        infoViewConfig = new EFMatInfoViewConfig {
          title = "Yellow Alien Game",
          body = "Tap on the same side. Be fast and accurate.",
          buttonLabel = ""
        },
        waitForClickToBegin = false,
        autoPlayDelay = 0f,
        activityControlsUFO = true,
        activityViewElements = _viewElements.mockTrialIntroViewElements,
        mockTrialProvider = new EFMatCountermandingMockTrialProvider().SetViewElements(_viewElements.mockTrialViewElements).
          SetConfig(new EFMatCountermandingMockTrialViewConfig {
            mockTrialType = EFMatCountermandingMockTrialViewConfig.MockTrialType.Target
          })
      };
    }

    protected override ITaskView UseTaskIntroView() {
      return new MockTrialActivityIntroView();
    }

    protected override ITaskViewElements UseTaskIntroViewElements() {
      return _viewElements.introViewElements;
    }
  }

  /// <summary>
  /// Single-stream practice on "targetpractice" with a Target mock trial; it runs the same task
  /// type as the non-target practice builder.
  /// </summary>
  public class EFMatCountermandingTargetPracticeBuilder : EFMatCountermandingPracticeTaskBuilder
  {
    protected override GeneralTask UseTask() {
      return new EFMatCountermandingPracticeSingleTask();
    }

    protected override EFMatCongruencyDataset UseDataset(EFMatCongruencyDataSource dataSource) {
      return dataSource.DatasetWithKey("targetpractice");
    }

    protected override TaskPattern.ITaskActivityConfig UseTaskIntroConfig() {
      return new MockTrialActivityIntroConfig {
        infoViewConfig = new EFMatInfoViewConfig {
          title = "Your turn to practice.",
          body = "Tap on the same side.",
          buttonLabel = ""
        },
        waitForClickToBegin = false,
        autoPlayDelay = 0f,
        activityControlsUFO = true,
        activityViewElements = _viewElements.mockTrialIntroViewElements,
        mockTrialProvider = new EFMatCountermandingMockTrialProvider().SetViewElements(_viewElements.mockTrialViewElements).
          SetConfig(new EFMatCountermandingMockTrialViewConfig {
            mockTrialType = EFMatCountermandingMockTrialViewConfig.MockTrialType.Target
          })
      };
    }
  }  

  /// <summary>
  /// BuildTasks adds this only when target practice is enabled; its body text uses rich-text bold
  /// markup around the word "same".
  /// </summary>
  public class EFMatCountermandingTargetRemedialTaskBuilder : EFMatCountermandingRemedialTaskBuilder
  {
    protected override EFMatCongruencyDataset UseDataset(EFMatCongruencyDataSource dataSource) {
      return dataSource.DatasetWithKey("targetremedial");
    }

    protected override GeneralTask UseTask() {
      return new EFMatCountermandingRemedialTask();
    }

    protected override TaskPattern.ITaskActivityConfig UseTaskIntroConfig() {
      return new MockTrialActivityIntroConfig {
        infoViewConfig = new EFMatInfoViewConfig {
          title = "Let's try again!",
          body = "When you see a yellow alien, tap the button on the <b>same</b> side as the as the yellow alien before time runs out.",
          buttonLabel = ""
        },
        waitForClickToBegin = false,
        autoPlayDelay = 0f,
        activityControlsUFO = true,
        activityViewElements = _viewElements.mockTrialIntroViewElements,
        mockTrialProvider = new EFMatCountermandingMockTrialProvider().SetViewElements(_viewElements.mockTrialViewElements).
          SetConfig(new EFMatCountermandingMockTrialViewConfig {
            mockTrialType = EFMatCountermandingMockTrialViewConfig.MockTrialType.Target
          })
      };
    }
  }

  /// <summary>
  /// Fills the tutorial hooks for the yellow-alien stream and uses the
  /// mockTrialCongruentTutorialViewElements set.
  /// </summary>
  public class EFMatCountermandingTargetTutorialBuilder : EFMatCountermandingTutorialTaskBuilder
  {
    protected override string TutorialTitle() {
      return "Yellow Alien";
    }

    protected override string TutorialBody() {
      return "Tap on the button that’s on the same side as the yellow alien. I’ll show you";
    }

    protected override EFMatCountermandingMockTrialViewConfig UseMockTrialViewConfig() {
      return new EFMatCountermandingMockTrialViewConfig {
        mockTrialType = EFMatCountermandingMockTrialViewConfig.MockTrialType.Target
      };
    }

    protected override EFMatTroActivityViewElements TutorialElements() => ((EFMatCountermandingTaskControllerViewElements)_viewElements).
      mockTrialCongruentTutorialViewElements;
  }

  /// <summary>
  /// Used alone when taskOnly is set: it follows the assessment flow on the "taskOnly" dataset with
  /// every intro hook returning null.
  /// </summary>
  public class EFMatCountermandingTaskOnlyTaskBuilder : EFMatCountermandingAssessmentTaskBuilder
  {
    protected override EFMatCongruencyDataset UseDataset(EFMatCongruencyDataSource dataSource) {
      return dataSource.DatasetWithKey("taskOnly");
    }

    protected override ITaskActivity UseTaskIntro() {
      return null;
    }

    protected override TaskPattern.ITaskActivityConfig UseTaskIntroConfig() {
      return null;
    }

    protected override ITaskView UseTaskIntroView() {
      return null;
    }

    protected override ITaskViewElements UseTaskIntroViewElements() {
      return null;
    }
  }

  /// <summary>
  /// Template for the three tutorial stages. BaseBuilder sets the config and a 0 non-shufflable
  /// end, and the view hooks supply tutorial stimulus and response views with no task view or
  /// responder. It sets no dataset or stimulus set, and its intro config is built from four virtual
  /// hooks that the target and non-target subclasses override.
  /// </summary>
  public class EFMatCountermandingTutorialTaskBuilder : EFMatCountermandingBaseTaskBuilder
  {
    protected override GeneralTaskBuilder BaseBuilder() {
      GeneralTaskBuilder baseTaskBuilder = base.BaseBuilder();

      baseTaskBuilder.SetTaskConfig(_taskConfig);
      int nonShufflableEnd = 0;
      baseTaskBuilder.SetAlgorithmConfig(UseSimpleSequenceAlgorithmConfig(nonShufflableEnd));

      return baseTaskBuilder;
    }

    protected override GeneralTask UseTask() {
      return new EFMatCountermandingTutorialTask();
    }

    protected override GeneralTaskView UseTaskView() {
      return null;
    }

    protected override GeneralTaskView UseStimulusView() {
      return new EFMatTutorialStimulusView();
    }

    protected override GeneralTaskResponseView UseResponseView() {
      return new EFMatTutorialResponseView();
    }

    protected override GeneralTaskResponder UseResponder() {
      return null;
    }

    protected override ITaskViewElements UseTaskViewElements() {
      return _viewElements.tutorialViewElements;
    }

    protected override ITaskViewElements UseStimulusViewElements() {
      return _viewElements.taskViewElements.stimulusViewElements;
    }

    protected override ITaskViewElements UseResponseViewElements() {
      return _viewElements.taskViewElements.responseViewElements;
    }

    protected override ITaskActivity UseTaskIntro() {
      return new MockTrialActivityIntro();
    }

    /// <summary>
    /// Unlike the other intro configs here, this one sets a button label, turns
    /// autoContinueAfterDelay off and is the only one that sets activityProvider.
    /// </summary>
    protected override TaskPattern.ITaskActivityConfig UseTaskIntroConfig() {
      return new MockTrialActivityIntroConfig {
        infoViewConfig = new EFMatInfoViewConfig {
          title = TutorialTitle(),
          body = TutorialBody(),
          buttonLabel = "Let's Go!",
          autoContinueAfterDelay = false
        },
        waitForClickToBegin = false,
        autoPlayDelay = 0f,
        activityControlsUFO = true,
        activityViewElements = TutorialElements(),
        mockTrialProvider = new EFMatCountermandingMockTrialProvider().SetViewElements(_viewElements.mockTrialViewElements).
          SetConfig(UseMockTrialViewConfig()),
        activityProvider = new EFMatCountermandingMockTrialActivityProvider()
      };
    }

    protected override ITaskView UseTaskIntroView() {
      return new MockTrialActivityIntroView();
    }

    protected override ITaskViewElements UseTaskIntroViewElements() {
      return _viewElements.introViewElements;
    }

    /// <summary>
    /// The four virtual hooks below hold the mixed tutorial defaults; the target and non-target
    /// tutorial builders override all of them.
    /// </summary>
    protected virtual string TutorialTitle() {
      return "Yellow and Blue Aliens";
    }

    protected virtual string TutorialBody() {
      return "If you see a yellow alien, tap on the same side. If you see a blue alien, tap on the opposite side." +
              "\nI’ll show you";
    }

    protected virtual EFMatCountermandingMockTrialViewConfig UseMockTrialViewConfig() {
      return new EFMatCountermandingMockTrialViewConfig {
        mockTrialType = EFMatCountermandingMockTrialViewConfig.MockTrialType.Mixed
      };
    }

    /// <summary>
    /// The explicit cast throws InvalidCastException if _viewElements is not an
    /// EFMatCountermandingTaskControllerViewElements; the subclass overrides use the same cast.
    /// </summary>
    protected virtual EFMatTroActivityViewElements TutorialElements() => ((EFMatCountermandingTaskControllerViewElements)_viewElements).
      mockTrialMixedTutorialViewElements;
  }
}
