/*
 * Defines the data the stimulus-response task runs on. A serializable config carries dataset,
 * assets, timing, loggers, feedback settings and index selectors, and a trial result adds the
 * chosen response index. A MonoBehaviour groups the view element references for stimulus, response
 * and feedback under one container.
 */
using System;
using SimpleStimulusResponse.Task.AssetSource.Asset;
using SimpleStimulusResponse.Task.AssetSource.AssetSet;
using SimpleStimulusResponse.Task.DataSource.Data;
using SimpleStimulusResponse.Task.DataSource.Dataset;
using SimpleStimulusResponse.Task.Feedback.Config;
using SimpleStimulusResponse.Task.Logging;
using SimpleStimulusResponse.Task.Logging.Events;
using UnityEngine;
using TaskPattern;
using System.Collections.Generic;
using Algorithm.IndexSelector;
using SimpleStimulusResponse.Task.Feedback;
using SimpleStimulusResponse.Task.Response;
using SimpleStimulusResponse.Task.Stimulus;
using SimpleStimulusResponse.Task.Feedback.View;
using SimpleStimulusResponse.Task.StimulusSet;
using SimpleStimulusResponse.Task.ItemConfigurator;
using SimpleStimulusResponse.Task.Timing;

namespace SimpleStimulusResponse.Task.Task
{
    [Serializable]
    public class SimpleStimulusResponseTaskConfig : ITaskConfig, ITaskTimingConfigSource, ISimpleStimulusResponseTaskHasLoggingMeta
    {
        /// <summary>
        /// The task calls dataset.Evaluator for every trial that has not timed out, so it must be
        /// assigned before trials run.
        /// </summary>
        public SimpleStimulusResponseTaskDataset dataset = null;
        public SimpleStimulusResponseAssetSet assetSet = null;

        /// <summary>
        /// Typed as the interface, but the task casts it to SimpleStimulusResponseTaskTimingConfig,
        /// so any other timing type throws.
        /// </summary>
        public ITaskTimingConfig TimingConfig { get; set; }

        public ISimpleStimulusResponseEventLogger BeginEventLogger { get; set; }

        /// <summary>
        /// Used on every trial for selected-label, validation and correct-label events; when
        /// LoggingMeta is set, all three event loggers are also cast to
        /// SimpleStimulusResponseEventLogger.
        /// </summary>
        public ISimpleStimulusResponseEventLogger TrialEventLogger { get; set; }

        public ISimpleStimulusResponseEventLogger EndEventLogger { get; set; }

        /// <summary>
        /// If left null, the task skips attaching event loggers, stage info and logging config to
        /// its loggers.
        /// </summary>
        public SimpleStimulusResponseTaskLoggingMeta LoggingMeta { get; set; }

        public SimpleStimulusResponseTaskLoggingConfig LoggingConfig { get; set; }

        public SimpleStimulusResponseTaskFeedbackConfig PracticeFeedbackConfig { get; set; }

        public SimpleStimulusResponseTaskFeedbackConfig AssessmentFeedbackConfig { get; set; }

        public bool UsePracticeSet { get; set; }

        public int LayoutToUse { get; set; }

        //Used to configure how this class will sequence the trials
        public IIndexSelector TrialIndexSelector { get; set; }

        //Used to configure how this class will sequence the assets
        public IIndexSelector AssetIndexSelector { get; set; }

        /// <summary>
        /// Copied into each trial's feedback properties to tell practice from assessment.
        /// </summary>
        public bool IsPractice { get; set; }

        public string TaskDataURL = null;
    }

    public class SimpleStimulusResponseTaskTrialResult : GeneralTaskTrialResult
    {
        /// <summary>
        /// Index into the configurator's current Responses, as taken from the response output.
        /// </summary>
        public int selectedIndex;

        public Dictionary<string, string> strings;

        public Dictionary<string, double> numbers;

        public Dictionary<string, bool> bools;

        public Dictionary<string, LightJson.JsonObject> objects;
    }

    //Monobehavior class to hold variables to give to view and control behavior passed in
    public class SimpleStimulusResponseTaskViewElements : MonoBehaviour, ITaskViewElements
    {
        public Transform container = null;
        public SimpleStimulusResponseTaskStimulusViewElements stimulusViewElements;
        public SimpleStimulusResponseTaskResponseViewElements responseViewElements;
        public SimpleStimulusResponseTaskFeedbackViewElements feedbackViewElements;
    }
}
