/*
 * Assembles the ordered list of rule-switch tasks for one run. BuildTasks first creates the data
 * source from the task and timing configs. It then adds either one task-only task, or a splash
 * followed by color, shape and mixed phases, each gated by its config flags. The non-task-only
 * path always ends with the mixed assessment. Every builder gets the same data source and view
 * elements and its own config from ShallowCloneConfig. AssessmentTask ends up pointing at the last
 * assessment added.
 */
using System.Linq;
using EFMat;
using EFMatCongruency;
using TaskPattern;

namespace EFMatRuleSwitch
{
    public class EFMatRuleSwitchTasks : EFMatCongruencyTasks
    {
        public override void BuildTasks()
        {
            // _tasks is replaced with a new list on every call.
            _tasks = new System.Collections.Generic.List<ITask>();

            // Must run before any builder, because each builder is handed DataSource.
            CreateDataSource();

            // TaskConfg must be an EFMatRuleSwitchTaskConfig, since the flags below are read
            // straight from the cast.
            EFMatRuleSwitchTaskConfig config = TaskConfg as EFMatRuleSwitchTaskConfig;

            // Task-only mode adds exactly one task: no splash, no phases, and AssessmentTask is
            // not set here.
            if (config.taskOnly)
            {
                BuildTaskOnly();
                return;
            }

            BuildSplash();

            if (config.enableColorTutorial)
            {
                BuildColorTutorial();
            }

            // Remedial is considered only inside practice. For example, enableColorRemedial true
            // with enableColorPractice false adds nothing.
            if (config.enableColorPractice)
            {
                BuildColorPractice();
                if (config.enableColorRemedial)
                {
                    BuildColorRemedial();
                }
            }

            // Each assessment overwrites AssessmentTask. With color, shape and mixed assessments
            // all built, it ends at the mixed one.
            if (config.enableColorAssessment)
            {
                BuildColorAssessment();
            }

            if (config.enableShapeTutorial)
            {
                BuildShapeTutorial();
            }

            if (config.enableShapePractice)
            {
                BuildShapePractice();
                if (config.enableShapeRemedial)
                {
                    BuildShapeRemedial();
                }
            }

            if (config.enableShapeAssessment)
            {
                BuildShapeAssessment();
            }

            if (config.enableMixedTutorial)
            {
                BuildTutorial();
            }

            if (config.enableMixedPractice)
            {
                BuildPractice();
                if (config.enableMixedRemedial)
                {
                    BuildRemedial();
                }
            }

            // The mixed assessment has no flag and is added on every non-task-only build.
            BuildAssessment();
        }

        void BuildTaskOnly()
        {
            Tasks.Add(new EFMatRuleSwitchTaskOnlyTaskBuilder
            {
                DataSource = DataSource,
                TaskConfig = ShallowCloneConfig(TaskConfg),
                ViewElements = ViewElements,
                BuilderConfig = null
            }.BuildTask());
        }

        void BuildSplash()
        {
            Tasks.Add(new EFMatRuleSwitchSplashTaskBuilder
            {
                DataSource = DataSource,
                TaskConfig = ShallowCloneConfig(TaskConfg),
                ViewElements = ViewElements,
                BuilderConfig = null
            }.BuildTask());
        }

        void BuildColorTutorial()
        {
            Tasks.Add(new EFMatRuleSwitchColorTutorialTaskBuilder
            {
                DataSource = DataSource,
                TaskConfig = ShallowCloneConfig(TaskConfg),
                ViewElements = ViewElements,
                BuilderConfig = null
            }.BuildTask());
        }

        void BuildColorPractice()
        {
            Tasks.Add(new EFMatRuleSwitchPracticeColorsTaskBuilder
            {
                DataSource = DataSource,
                TaskConfig = ShallowCloneConfig(TaskConfg),
                ViewElements = ViewElements,
                BuilderConfig = null
            }.BuildTask());
        }

        void BuildColorRemedial()
        {
            Tasks.Add(new EFMatRuleSwitchRemedialColorsTaskBuilder
            {
                DataSource = DataSource,
                TaskConfig = ShallowCloneConfig(TaskConfg),
                ViewElements = ViewElements,
                BuilderConfig = null
            }.BuildTask());
        }

        void BuildColorAssessment()
        {
            Tasks.Add(new EFMatRuleSwitchColorAssessmentTaskBuilder
            {
                DataSource = DataSource,
                TaskConfig = ShallowCloneConfig(TaskConfg),
                ViewElements = ViewElements,
                BuilderConfig = null
            }.BuildTask());
            // LastTask reads the task just added, so this must follow Tasks.Add.
            AssessmentTask = LastTask();
        }

        void BuildShapeTutorial()
        {
            Tasks.Add(new EFMatRuleSwitchShapeTutorialTaskBuilder
            {
                DataSource = DataSource,
                TaskConfig = ShallowCloneConfig(TaskConfg),
                ViewElements = ViewElements,
                BuilderConfig = null
            }.BuildTask());
        }

        void BuildShapePractice()
        {
            Tasks.Add(new EFMatRuleSwitchPracticeShapesTaskBuilder
            {
                DataSource = DataSource,
                TaskConfig = ShallowCloneConfig(TaskConfg),
                ViewElements = ViewElements,
                BuilderConfig = null
            }.BuildTask());
        }

        void BuildShapeRemedial()
        {
            Tasks.Add(new EFMatRuleSwitchRemedialShapesTaskBuilder
            {
                DataSource = DataSource,
                TaskConfig = ShallowCloneConfig(TaskConfg),
                ViewElements = ViewElements,
                BuilderConfig = null
            }.BuildTask());
        }

        void BuildShapeAssessment()
        {
            Tasks.Add(new EFMatRuleSwitchShapeAssessmentTaskBuilder
            {
                DataSource = DataSource,
                TaskConfig = ShallowCloneConfig(TaskConfg),
                ViewElements = ViewElements,
                BuilderConfig = null
            }.BuildTask());
            // Points AssessmentTask at the shape assessment until the mixed assessment replaces
            // it.
            AssessmentTask = LastTask();
        }

        void BuildTutorial()
        {
            Tasks.Add(new EFMatRuleSwitchTutorialTaskBuilder
            {
                DataSource = DataSource,
                TaskConfig = ShallowCloneConfig(TaskConfg),
                ViewElements = ViewElements,
                BuilderConfig = null
            }.BuildTask());
        }

        void BuildPractice()
        {
            Tasks.Add(new EFMatRuleSwitchPracticeTaskBuilder
            {
                DataSource = DataSource,
                TaskConfig = ShallowCloneConfig(TaskConfg),
                ViewElements = ViewElements,
                BuilderConfig = null
            }.BuildTask());
        }

        void BuildRemedial()
        {
            Tasks.Add(new EFMatRuleSwitchRemedialTaskBuilder
            {
                DataSource = DataSource,
                TaskConfig = ShallowCloneConfig(TaskConfg),
                ViewElements = ViewElements,
                BuilderConfig = null
            }.BuildTask());
        }

        void BuildAssessment()
        {
            Tasks.Add(new EFMatRuleSwitchAssessmentTaskBuilder
            {
                DataSource = DataSource,
                TaskConfig = ShallowCloneConfig(TaskConfg),
                ViewElements = ViewElements,
                BuilderConfig = null
            }.BuildTask());
            // Runs last in BuildTasks, so AssessmentTask finishes on the mixed assessment.
            AssessmentTask = LastTask();
        }

        /// <summary>
        /// Last throws on an empty list. The cast gives null if the last task is not an
        /// EFMatRuleSwitchTask.
        /// </summary>
        EFMatRuleSwitchTask LastTask()
        {
            return Tasks.Last() as EFMatRuleSwitchTask;
        }

        /// <summary>
        /// Copies every phase flag, the stim type, the three assessment set lists and two timing
        /// values into the data source config. TimingConfig must be an EFMatRuleSwitchTimingConfig.
        /// </summary>
        protected override void CreateDataSource()
        {
            var dataSource = new EFMatRuleSwitchDataSource();

            EFMatRuleSwitchTaskConfig taskConfig = TaskConfg as EFMatRuleSwitchTaskConfig;
            EFMatRuleSwitchTimingConfig timingConfig = taskConfig.TimingConfig as EFMatRuleSwitchTimingConfig;

            dataSource.Configure(new EFMatRuleSwitchDataSourceConfig
            {
                stimulusSets = ViewElements.stimulusSets,
                taskOnly = taskConfig.taskOnly,
                enableColorTutorial = taskConfig.enableColorTutorial,
                enableColorPractice = taskConfig.enableColorPractice,
                enableColorRemedial = taskConfig.enableColorRemedial,
                enableColorAssessment = taskConfig.enableColorAssessment,
                enableShapeTutorial = taskConfig.enableShapeTutorial,
                enableShapePractice = taskConfig.enableShapePractice,
                enableShapeRemedial = taskConfig.enableShapeRemedial,
                enableShapeAssessment = taskConfig.enableShapeAssessment,
                enableMixedTutorial = taskConfig.enableMixedTutorial,
                enableMixedPractice = taskConfig.enableMixedPractice,
                enableMixedRemedial = taskConfig.enableMixedRemedial,
                stimType = taskConfig.stimType,
                firstAssessment = taskConfig.firstAssessment,
                preTaskTime = timingConfig.preTaskTime,
                stimDisplayTime = timingConfig.stimDisplayTime,
                mixedAssessmentSets = taskConfig.mixedAssessmentSets,
                colorAssessmentSets = taskConfig.colorAssessmentSets,
                shapeAssessmentSets = taskConfig.shapeAssessmentSets,
            });
            DataSource = dataSource;
        }

        /// <summary>
        /// Called once per builder, so each task gets its own config object from the shared
        /// TaskConfg.
        /// </summary>
        protected virtual EFMatCongruencyTaskConfig ShallowCloneConfig(EFMatCongruencyTaskConfig taskConfg)
        {
            return EFMatCloneUtil.ShallowClone(taskConfg);
        }
    }
}
