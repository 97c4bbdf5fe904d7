/*
 * Turns the controller's settings into an ordered list of tasks. BuildTasks first creates one data
 * source and one asset source, and both task builders then share them. It builds the practice task
 * only when UsePractice is set, and always builds the assessment task, so Tasks holds either
 * [practice, assessment] or [assessment]. Each builder gets the result of ShallowCloneConfig for
 * TaskConfig, because each builder writes dataset, assetSet and IsPractice onto the config it
 * receives. Both builders get their view elements from the layout that TaskConfig.LayoutToUse
 * selects.
 */
using SimpleStimulusResponse.Task.AssetSource;
using SimpleStimulusResponse.Task.Controller;
using SimpleStimulusResponse.Task.Task;
using System.Collections.Generic;
using SimpleStimulusResponse.Task.DataSource;
using Algorithm.AdaptiveDifficultyAlgorithm;
using Algorithm.IndexSelector;
using SimpleStimulusResponse.Task.DataSource.DataAccessor;
using EFMat;
using TaskPattern;
using UnityEngine;

namespace SimpleStimulusResponse.Task.Builder
{
    public class SimpleStimulusResponseTaskTasks
    {
        public SimpleStimulusResponseTaskConfig TaskConfig { get; set; }
        public SimpleStimulusResponseTaskControllerViewElements ViewElements { get; set; }
        
        public List<ITask> Tasks { get; protected set; }
        /// <summary>
        /// Count is 0 until BuildTasks has created the list.
        /// </summary>
        public int Count => Tasks?.Count ?? 0;
        public IAdaptiveDifficultyAlgorithm AdaptiveDifficultyAlgorithm { get; set; }
        public IIndexSelector TrialIndexSelector { get; set; }
        public ISimpleStimulusResponseTaskDataAccessor TaskDataAccessor { get; set; }
        
        public SimpleStimulusResponseTaskDataSource DataSource { get; set; }
        public SimpleStimulusResponseAssetSource AssetSource { get; set; }
        public bool UsePractice { get; set; }

        public virtual void BuildTasks()
        {
            Tasks = new List<ITask>();

            // The sources must exist before either builder is created, because each builder copies
            // DataSource and AssetSource at construction.
            CreateDataSource();
            CreateAssetSource();
            
            // Practice is added first, so the runner gets it before the assessment.
            if(UsePractice)
                CreatePracticeTask();
            CreateAssessmentTask();
        }
        protected virtual void CreatePracticeTask()
        {
            var taskCreator = new SimpleStimulusResponseTaskPracticeTaskBuilder
            {
                DataSource = DataSource,
                AssetSource = AssetSource,
                TaskConfig = ShallowCloneConfig(TaskConfig),
                ViewElements = SelectTaskViewElements(),
                BuilderConfig = null
            };
            Tasks.Add(taskCreator.BuildTask());
        }
        protected virtual void CreateAssessmentTask()
        {
            var taskCreator = new SimpleStimulusResponseTaskAssessementTaskBuilder
            {
                DataSource = DataSource,
                AssetSource = AssetSource,
                TaskConfig = ShallowCloneConfig(TaskConfig),
                ViewElements = SelectTaskViewElements(),
                BuilderConfig = null
            };
            Tasks.Add(taskCreator.BuildTask());
        }

        /// <summary>
        /// The list is indexed by LayoutToUse, so an index outside taskViewElements throws
        /// ArgumentOutOfRangeException. The chosen GameObject is activated before it is returned.
        /// With practice on, both tasks get the same element.
        /// </summary>
        private SimpleStimulusResponseTaskViewElements SelectTaskViewElements()
        {
            var viewElements = ViewElements.taskViewElements[TaskConfig.LayoutToUse];
            viewElements.gameObject.SetActive(true);
            return viewElements;
        }

        /// <summary>
        /// TaskDataAccessor must be set before this runs, because both accessors are read from it.
        /// UsePractice is passed on so the data source knows whether to prepare practice data.
        /// </summary>
        protected virtual void CreateDataSource()
        {
            var dataSource = new SimpleStimulusResponseTaskDataSource();
            dataSource.Configure(new SimpleStimulusResponseTaskDataSourceConfig
            {
                adaptiveDifficultyAlgorithm = AdaptiveDifficultyAlgorithm,
                trialIndexSelector = TrialIndexSelector,
                practiceDataAccessor = TaskDataAccessor.PracticeAccessor,
                assessmentDataAccessor = TaskDataAccessor.AssessmentAccessor,
                UsePractice = UsePractice
            });
            DataSource = dataSource;
        }

        /// <summary>
        /// The asset source gets its selector from TaskConfig.AssetIndexSelector, not from a
        /// property of this class.
        /// </summary>
        protected virtual void CreateAssetSource()
        {
            var assetSource = new SimpleStimulusResponseAssetSource();
            assetSource.Configure(new SimpleStimulusResponseAssetSourceConfig
            {
                practiceDataAccessor = TaskDataAccessor.PracticeAccessor,
                assessmentDataAccessor = TaskDataAccessor.AssessmentAccessor,
                assetSelector = TaskConfig.AssetIndexSelector,
                UsePractice = UsePractice
            });
            AssetSource = assetSource;
        }

        protected virtual SimpleStimulusResponseTaskConfig ShallowCloneConfig(SimpleStimulusResponseTaskConfig taskConfg)
        {
            return EFMatCloneUtil.ShallowClone(taskConfg);
        }
    }
}
