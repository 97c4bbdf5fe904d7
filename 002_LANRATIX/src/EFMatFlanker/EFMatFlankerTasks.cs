/*
 * Builds the ordered list of Flanker stages from one task config. BuildTasks creates the shared
 * data source first, since every stage builder receives it. It then either adds a single task-only
 * stage or adds, in order, splash, optional tutorial, optional practice with optional remedial,
 * and assessment. Each builder is handed the result of ShallowCloneConfig rather than TaskConfg
 * itself, and the built assessment task is kept in AssessmentTask.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALNOFEN.Audio;
using EFMat;
using EFMatCongruency;
using TaskPattern;
using UnityEngine;

namespace EFMatFlanker
{
    [Serializable]
    public class EFMatFlankerTasks : EFMatCongruencyTasks
    {

        public override void BuildTasks()
        {
                _tasks = new List<ITask>();

                CreateDataSource(); //as per the stimulus (arrows/ Cats and dogs)
                // Task-only mode returns after one stage: no splash is built and AssessmentTask is
                // not set on this path.
                if (TaskConfg.taskOnly)
            {
                    BuildTaskOnly();
                    return;
                }

                BuildSplash();

                if (TaskConfg.enableTutorial)
                {
                    BuildTutorial();
                }

                // Remedial is nested under practice: with enableTutorial true, enablePractice
                // false and enableRemedial true, the list is splash, tutorial, assessment.
                if (TaskConfg.enablePractice)
                {
                    BuildPractice();

                    if (TaskConfg.enableRemedial)
                    {
                        BuildRemedial();
                    }
                }

                // Assessment is always the last stage added on this path, which LastTask relies
                // on.
                BuildAssessment();
        }

        void BuildTaskOnly()
        {
            Tasks.Add(new EFMatFlankerTaskOnlyTaskBuilder()
            {
                DataSource = DataSource,
                TaskConfig = ShallowCloneConfig(TaskConfg),
                ViewElements = ViewElements,
                BuilderConfig = null
            }.BuildTask());
        }

        void BuildSplash()
        {
            Tasks.Add(new EFMatFlankerSplashTaskBuilder()
            {
                DataSource = DataSource,
                TaskConfig = ShallowCloneConfig(TaskConfg),
                ViewElements = ViewElements,
                BuilderConfig = null
            }.BuildTask());
        }

        void BuildTutorial()
        {
            Tasks.Add(new EFMatFlankerTutorialTaskBuilder()
            {
                DataSource = DataSource,
                TaskConfig = ShallowCloneConfig(TaskConfg),
                ViewElements = ViewElements,
                BuilderConfig = null
            }.BuildTask());
        }

        void BuildPractice()
        {
            Tasks.Add(new EFMatFlankerPracticeTaskBuilder()
            {
                DataSource = DataSource,
                TaskConfig = ShallowCloneConfig(TaskConfg),
                ViewElements = ViewElements,
                BuilderConfig = null
            }.BuildTask());
        }

        void BuildRemedial()
        {
            Tasks.Add(new EFMatFlankerRemedialTaskBuilder()
            {
                DataSource = DataSource,
                TaskConfig = ShallowCloneConfig(TaskConfg),
                ViewElements = ViewElements,
                BuilderConfig = null
            }.BuildTask());
        }

        void BuildAssessment()
        {
            Tasks.Add(new EFMatFlankerAssessmentTaskBuilder()
            {
                DataSource = DataSource,
                TaskConfig = ShallowCloneConfig(TaskConfg),
                ViewElements = ViewElements,
                BuilderConfig = null
            }.BuildTask());

            AssessmentTask = LastTask();
        }

        /// <summary>
        /// Takes the most recent entry, so it must be called right after a stage is added; it
        /// yields null if that entry is not an EFMatFlankerTask.
        /// </summary>
        EFMatFlankerTask LastTask()
        {
            return Tasks.Last() as EFMatFlankerTask;
        }

        /// <summary>
        /// Copies the stage flags and round counts from the task config and the stimulus sets from
        /// the view elements into the data source config. It then stores the configured source in
        /// DataSource for the builders to receive.
        /// </summary>
        protected override void CreateDataSource()
        {
            var ds = new EFMatFlankerDataSource();

            ds.Configure(new EFMatFlankerDataSourceConfig()
            {
                taskOnly = TaskConfg.taskOnly,
                enableTutorial = TaskConfg.enableTutorial,
                enablePractice = TaskConfg.enablePractice,
                enableRemedial = TaskConfg.enableRemedial,
                stimulusSets = ViewElements.stimulusSets,

                assessmentRoundsPerStim = TaskConfg.assessmentRoundsPerStim,
                practiceRoundsPerStim = TaskConfg.practiceRoundsPerStim
            });

            DataSource = ds;

        }
        protected virtual EFMatFlankerTaskConfg ShallowCloneConfig(EFMatFlankerTaskConfg taskConfg)
        {
            return EFMatCloneUtil.ShallowClone(taskConfg);
        }
    }
}
