/*
 * Holds the settings the controller passes to SimpleStimulusResponseTaskTasks. It also holds the
 * scene component that lists one view-element set per layout.
 */
using Algorithm.AdaptiveDifficultyAlgorithm;
using Algorithm.IndexSelector;
using TaskPattern;
using SimpleStimulusResponse.Task.Task;
using SimpleStimulusResponse.Task.DataSource.DataAccessor;
using UnityEngine;
using System.Collections.Generic;

namespace SimpleStimulusResponse.Task.Controller
{
    public class SimpleStimulusResponseTaskControllerConfig : ITaskControllerConfig
    {
        public SimpleStimulusResponseTaskControllerViewElements viewElements;
        public SimpleStimulusResponseTaskConfig taskConfig;
        public IAdaptiveDifficultyAlgorithm adaptiveDifficultyAlgorithm;
        public IIndexSelector trialIndexSelector;
        public ISimpleStimulusResponseTaskDataAccessor taskDataAccessor;
        /// <summary>
        /// This controls both whether a practice task is built and whether the data and asset
        /// sources prepare practice data.
        /// </summary>
        public bool UsePractice;
    }
    
    public class SimpleStimulusResponseTaskControllerViewElements : MonoBehaviour, ITaskViewElements
    {
        public Transform container;
        /// <summary>
        /// This list is indexed by TaskConfig.LayoutToUse, so it needs an entry at that index.
        /// </summary>
        public List<SimpleStimulusResponseTaskViewElements> taskViewElements;
    }
}
