/*
 * Runs one stage of a stimulus-response task. BeginTask stores the stage info, script context and
 * download cache, builds logging metadata from their serialized forms, configures the extra data
 * loader and starts loading the stage's task data. When loading completes, TaskDataLoadedCallback
 * builds a controller from the loaded data accessor, starts it with ControllerDone as its
 * completion callback, and offers the quit panel when quitting is allowed. The controller
 * finishing and a confirmed quit both end in FinishTask, which aborts the battery if _isAborting
 * is set and otherwise advances to the next stage. CreateController and CreateTaskConfig read
 * baseStageInfo and _loggingMeta, so they depend on BeginTask having run first.
 */
using RALNOFEN.Audio;
using RALNOFEN.Localization;
using RALNOFEN.Scripting;
using RALNOFEN.UI.Panels;
using RALNOFEN.Users;
using EvvoNex;
using SimpleStimulusResponse.Task.Controller;
using SimpleStimulusResponse.Task.DataSource.DataAccessor;
using SimpleStimulusResponse.Task.DataSource.DataLoading;
using SimpleStimulusResponse.Task.Logging;
using SimpleStimulusResponse.Task.Logging.Events;
using SimpleStimulusResponse.Task.Task;
using SimpleStimulusResponse.Task.Timing;
using Stimuli;
using TaskPattern;
using UnityEngine;

namespace SimpleStimulusResponse.PART
{
    public class SimpleStimulusResponseTaskModePanel : ModePanel
    {
        [SerializeField] protected QuitPanelViewElements quitPanelViewElements;
        [SerializeField] protected SimpleStimulusResponseTaskControllerViewElements controllerViewElements;
        /// <summary>
        /// Assigned in the Unity inspector; BeginTask configures it and starts it loading the task
        /// data.
        /// </summary>
        [SerializeField] private SimpleStimulusResponseDataLoader extraDataLoader;

        /// <summary>
        /// Created on the first ShowQuitPanel call that is allowed to show it, then reused.
        /// </summary>
        protected QuitPanel _quitPanel;
        /// <summary>
        /// Set only by OnConfirmedQuit; FinishTask reads it to choose between aborting and
        /// advancing the battery.
        /// </summary>
        protected bool _isAborting;

        protected GeneralBatteryStageInfo baseStageInfo;
        protected GlobalRuntimeContext scriptContext;
        private DownloadCache downloadCache;
        protected SimpleStimulusResponseTaskLoggingMeta _loggingMeta;
        protected GeneralTaskController _controller;
        protected bool _partHasBegun = false;

        /// <summary>
        /// The base version returns null; subclasses can override it to supply stage info.
        /// </summary>
        protected virtual GeneralBatteryStageInfo CreateAStageInfo()
        {
            return null;
        }

        /// <summary>
        /// Requires baseStageInfo to be a SimpleStimulusResponseTaskStageInfo, because the adaptive
        /// difficulty algorithm, trial index selector and practice flag are read from the cast
        /// result without a null check. The task config comes from CreateTaskConfig with the same
        /// data accessor.
        /// </summary>
        protected virtual GeneralTaskController CreateController(
            ISimpleStimulusResponseTaskDataAccessor taskDataAccessor)
        {
            var simpleStimulusResponseTaskStageInfo = baseStageInfo as SimpleStimulusResponseTaskStageInfo;

            return new SimpleStimulusResponseTaskController()
                .Configure(new SimpleStimulusResponseTaskControllerConfig
                {
                    viewElements = controllerViewElements,
                    taskConfig = CreateTaskConfig(taskDataAccessor),
                    adaptiveDifficultyAlgorithm = simpleStimulusResponseTaskStageInfo.AdaptiveDifficultyAlgorithm,
                    trialIndexSelector = simpleStimulusResponseTaskStageInfo.TrialIndexSelector,
                    taskDataAccessor = taskDataAccessor,
                    UsePractice = simpleStimulusResponseTaskStageInfo.UsePracticeSet
                }) as SimpleStimulusResponseTaskController;
        }

        /// <summary>
        /// Builds timing, loggers, layout, selectors and feedback settings from the stage info and
        /// the loaded data accessor, or falls back to CreateDefaultTaskConfig when baseStageInfo is
        /// not a SimpleStimulusResponseTaskStageInfo. In both cases it then writes header values
        /// into the begin logger.
        /// </summary>
        private SimpleStimulusResponseTaskConfig CreateTaskConfig(ISimpleStimulusResponseTaskDataAccessor taskDataAccessor)
        {
            var simpleStimulusResponseTaskStageInfo = baseStageInfo as SimpleStimulusResponseTaskStageInfo;

            SimpleStimulusResponseTaskConfig config;
            if (simpleStimulusResponseTaskStageInfo != null)
            {
                // When UseFeedback is false, both feedback times become 0f whatever values the
                // stage gives; for example, PracticeFeedbackTime 1.5 with UseFeedback false yields
                // practiceFeedbackTime 0.
                config = new SimpleStimulusResponseTaskConfig
                {
                    TimingConfig = new SimpleStimulusResponseTaskTimingConfig
                    {
                        trialTimeoutTime = (float)simpleStimulusResponseTaskStageInfo.TimeToRepsond,
                        practiceFeedbackTime = simpleStimulusResponseTaskStageInfo.UseFeedback
                            ? (float)simpleStimulusResponseTaskStageInfo.PracticeFeedbackTime : 0f,
                        assessmentFeedbackTime = simpleStimulusResponseTaskStageInfo.UseFeedback
                            ? (float)simpleStimulusResponseTaskStageInfo.AssessmentFeedbackTime : 0f,
                        cueTime = (float)simpleStimulusResponseTaskStageInfo.CueTime,
                        canTrialTimeout = simpleStimulusResponseTaskStageInfo.CanTrialTimeout
                    },
                    BeginEventLogger = new SimpleStimulusResponseEventLogger(),
                    TrialEventLogger = new SimpleStimulusResponseEventLogger(),
                    EndEventLogger = new SimpleStimulusResponseEventLogger(),
                    LoggingMeta = _loggingMeta,
                    UsePracticeSet = simpleStimulusResponseTaskStageInfo.UsePracticeSet,
                    LayoutToUse = simpleStimulusResponseTaskStageInfo.LayoutToUse,
                    TaskDataURL = simpleStimulusResponseTaskStageInfo.TaskDataURL,
                    LoggingConfig = taskDataAccessor.LoggingConfig,
                    PracticeFeedbackConfig = taskDataAccessor.PracticeFeedbackConfig,
                    AssessmentFeedbackConfig = taskDataAccessor.AssessmentFeedbackConfig,
                    TrialIndexSelector = simpleStimulusResponseTaskStageInfo.TrialIndexSelector,
                    AssetIndexSelector = simpleStimulusResponseTaskStageInfo.AssetIndexSelector
                };
            }
            else
            {
                config = CreateDefaultTaskConfig();
            }

            // Records four begin values: the study, available versions and version name from the
            // loaded data header, and the version the stage asked for.
            config.BeginEventLogger.LogEvent(
                "study", new SimpleStimulusResponseValueEvent(taskDataAccessor.HeaderInfo.study));
            config.BeginEventLogger.LogEvent(
                "availableVersions", new SimpleStimulusResponseValueEvent(taskDataAccessor.HeaderInfo.availableVersions));
            config.BeginEventLogger.LogEvent(
                "versionName", new SimpleStimulusResponseValueEvent(taskDataAccessor.HeaderInfo.usingVersionName));
            config.BeginEventLogger.LogEvent(
                "version", new SimpleStimulusResponseValueEvent(simpleStimulusResponseTaskStageInfo.VersionToUse));

            return config;
        }

        /// <summary>
        /// Sets a 5 second trial timeout and cue time with timeouts enabled; every other config
        /// field keeps its default.
        /// </summary>
        private SimpleStimulusResponseTaskConfig CreateDefaultTaskConfig()
        {
            return new SimpleStimulusResponseTaskConfig
            {
                TimingConfig = new SimpleStimulusResponseTaskTimingConfig
                {
                    trialTimeoutTime = 5f,
                    cueTime = 5f,
                    canTrialTimeout = true
                },
                LoggingMeta = _loggingMeta
            };
        }

        /// <summary>
        /// Entry point for the stage. _loggingMeta is built before loading starts because the load
        /// callback copies it into the task config.
        /// </summary>
        public void BeginTask(GeneralBatteryStageInfo baseStageInfo,
            GlobalRuntimeContext scriptContext, DownloadCache downloadCache)
        {
            this.baseStageInfo = baseStageInfo;
            this.scriptContext = scriptContext;
            this.downloadCache = downloadCache;

            var simpleStimulusResponseTaskStageInfo = baseStageInfo as SimpleStimulusResponseTaskStageInfo;

            // Captures serialized snapshots of the stage info and script context as they are when
            // the task begins.
            _loggingMeta = new SimpleStimulusResponseTaskLoggingMeta
            {
                serializedBatteryStageInfo = baseStageInfo.Serialize(),
                serializedScriptingContext = scriptContext.Serialize()
            };

            // The loader gets the version to load, whether practice data is wanted, and the stage
            // volume converted to float.
            extraDataLoader.SetConfig(new SimpleStimulusResponseDataLoaderConfig
            {
                versionToUse = simpleStimulusResponseTaskStageInfo.VersionToUse,
                usePractice = simpleStimulusResponseTaskStageInfo.UsePracticeSet,
                downloadVolume = (float)simpleStimulusResponseTaskStageInfo.Volume
            });

            extraDataLoader.StartLoadExtraData(downloadCache,
                simpleStimulusResponseTaskStageInfo.TaskDataURL, TaskDataLoadedCallback);
        }

        /// <summary>
        /// Order matters: the controller must exist and be started before the quit panel can route
        /// a quit through FinishTask.
        /// </summary>
        private void TaskDataLoadedCallback(ISimpleStimulusResponseTaskDataAccessor taskAccessor)
        {
            _controller = CreateController(taskAccessor);
            _controller.Begin(ControllerDone, null);
            ShowQuitPanel();
        }

        /// <summary>
        /// On normal completion _isAborting is still false unless a quit was confirmed, so
        /// FinishTask advances the battery.
        /// </summary>
        protected virtual void ControllerDone(ITaskController controller)
        {
            FinishTask();
        }

        /// <summary>
        /// Returns without showing anything in study mode; otherwise it creates the quit panel if
        /// needed and presents it, so canQuit is always true when passed to Present.
        /// </summary>
        protected virtual void ShowQuitPanel()
        {
            var canQuit = CanQuit();
            if (!canQuit)
            {
                return;
            }
            if (_quitPanel == null)
            {
                _quitPanel = new QuitPanel();
            }
            _quitPanel.Present(canQuit, quitPanelViewElements, OnConfirmedQuit);
        }

        /// <summary>
        /// _isAborting must be set before FinishTask is called, or the battery would advance
        /// instead of aborting.
        /// </summary>
        protected virtual void OnConfirmedQuit()
        {
            _isAborting = true;
            FinishTask();
        }

        /// <summary>
        /// Study mode is defined as the global player data being locked.
        /// </summary>
        private bool IsStudyMode()
        {
            return PlayerData.GlobalData.IsLocked;
        }

        private bool CanQuit()
        {
            return !IsStudyMode();
        }

        protected virtual void FinishTask()
        {
            if (_isAborting)
            {
                BatteryManager.AbortBattery();
                return;
            }
            BatteryManager.AdvanceBatteryStage();
        }

        /// <summary>
        /// Focus changes need no handling here; this override and FocusLost are both empty.
        /// </summary>
        public override void FocusAcquired()
        {
        }

        public override void FocusLost()
        {           
        }
    }
}
