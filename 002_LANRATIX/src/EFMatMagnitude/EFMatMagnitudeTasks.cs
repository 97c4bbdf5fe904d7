/*
 * Builds the ordered list of tasks for one magnitude session. BuildTasks first creates the shared
 * data source. It then adds either the single task-only task, or the splash, optional tutorial,
 * optional practice, optional remedial and the assessment, in that order. Each phase has its own
 * builder with the same data source and view elements and a config from ShallowCloneConfig. Each
 * builder's BuildTask result is appended to Tasks.
 */
using System.Collections.Generic;
using UnityEngine;
using EFMat;
using TaskPattern;
using EFMatComparison;

namespace EFMatMagnitude
{
    public class EFMatMagnitudeTasks : EFMatComparisonTasks
    {
        public override void BuildTasks()
        {
            this._tasks = new List<ITask>();
            // Must run before any builder is created, since each builder copies DataSource.
            CreateDataSource();
            // taskOnly overrides every other flag: when it is set, the list holds one task.
            if (TaskConfig.taskOnly)
            {
                BuildTaskOnly();
                return;
            }
            BuildSplash();
            if (TaskConfig.enableTutorial)
            {
                BuildTutorial();
            }
            if (TaskConfig.enablePractice)
            {
                BuildPractice();
                // Remedial is nested under practice, so enableRemedial with enablePractice false
                // adds no remedial task. For example, tutorial off with practice and remedial on
                // gives splash, practice, remedial, assessment.
                if (TaskConfig.enableRemedial)
                {
                    BuildRemedial();
                }
            }
            // The assessment is added in every run that is not task-only, whatever the flags.
            BuildAssessment();
            return;
        }

        private void BuildTaskOnly()
        {
            // Builders write the data source, dataset and stimulus set into the config they hold,
            // so each builder gets its own ShallowCloneConfig result and never TaskConfig itself.
            var assessmentBuilder = new EFMatMagnitudeTaskOnlyTaskBuilder
            {
                DataSource = DataSource,
                TaskConfig = ShallowCloneConfig(TaskConfig),
                ViewElements = ViewElements,
                BuilderConfig = null
            };
            Tasks.Add(assessmentBuilder.BuildTask());
        }
        private void BuildSplash()
        {
            var splashBuilder = new EFMatMagnitudeSplashTaskBuilder
            {
                DataSource = DataSource,
                TaskConfig = ShallowCloneConfig(TaskConfig),
                ViewElements = ViewElements,
                BuilderConfig = null
            };
            Tasks.Add(splashBuilder.BuildTask());
        }

        private void BuildTutorial()
        {
            var tutorialBuilder = new EFMatMagnitudeTutorialTaskBuilder
            {
                DataSource = DataSource,
                TaskConfig = ShallowCloneConfig(TaskConfig),
                ViewElements = ViewElements,
                BuilderConfig = null
            };
            Tasks.Add(tutorialBuilder.BuildTask());
        }

        private void BuildPractice()
        {
            var practiceBuilder = new EFMatMagnitudePracticeTaskBuilder
            {
                DataSource = DataSource,
                TaskConfig = ShallowCloneConfig(TaskConfig),
                ViewElements = ViewElements,
                BuilderConfig = null
            };
            Tasks.Add(practiceBuilder.BuildTask());
        }

        private void BuildRemedial()
        {
            var remedialBuilder = new EFMatMagnitudeRemedialTaskBuilder
            {
                DataSource = DataSource,
                TaskConfig = ShallowCloneConfig(TaskConfig),
                ViewElements = ViewElements,
                BuilderConfig = null
            };
            Tasks.Add(remedialBuilder.BuildTask());
        }

        private void BuildAssessment()
        {
            var assessmentBuilder = new EFMatMagnitudeAssessmentTaskBuilder
            {
                DataSource = DataSource,
                TaskConfig = ShallowCloneConfig(TaskConfig),
                ViewElements = ViewElements,
                BuilderConfig = null
            };
            Tasks.Add(assessmentBuilder.BuildTask());
        }
        protected override void CreateDataSource()
        {
            EFMatMagnitudeDataSource dataSource = new EFMatMagnitudeDataSource();

            var tmpConfig = TaskConfig;
            // The data source is configured with the same flags and label that select the phases,
            // before any builder asks it for datasets by key.
            dataSource.Configure(new EFMatMagnitudeDataSourceConfig
            {
                taskOnly = tmpConfig.taskOnly,
                enableTutorial = tmpConfig.enableTutorial,
                enablePractice = tmpConfig.enablePractice,
                enableRemedial = tmpConfig.enableRemedial,
                numberSetLabel = tmpConfig.numberSetLabel
            });
            DataSource = dataSource;
        }
    }
}
