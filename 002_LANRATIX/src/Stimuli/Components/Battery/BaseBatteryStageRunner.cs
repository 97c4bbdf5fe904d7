/*
 * Runs a battery, which is a sequence of stage objects, advancing one step per RunNextStage call.
 * A derived class supplies each stage through AdvanceToNextStage, and RunCurrentBatteryStage
 * switches on the stage's runtime type. Most stages are handed to the MenuManager to open a
 * window, and the call returns true. Configuration, script, progress and skipped stages are
 * handled inline, and the code then recurses to the next stage. A nested battery runs in a child
 * StandardBatteryStageRunner kept in subBatteryRunner, and RunNextStage, PopSubBattery, the
 * configuration lookups and Cleanup all ask that child first. Script failures and missing
 * batteries or assessments become error-break windows instead of propagating exceptions.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RALNOFEN.Parameters;
using RALNOFEN.Scripting;
using RALNOFEN.Scripting.Members;
using RALNOFEN.Users;
using ACT;
using ACT.Drawing;
using ACT.Question;
using ACT.TrailMaking;
using ACT.Utility;
using ACT.WordList;
using ACT.WordList.UI;
using Stimuli.PL;
using UnityEngine;

namespace Stimuli.Components.Battery
{
    public abstract class BaseBatteryStageRunner: IBatteryStageRunner
    {
        /// <summary>
        /// Keyed by the concrete runtime type of each configuration object (see
        /// ApplyConfiguration), so a later configuration of the same type replaces the earlier one.
        /// </summary>
        private readonly Dictionary<Type, IBatteryStageConfiguration> batteryStageConfigurationMap = new Dictionary<Type, IBatteryStageConfiguration>();
        /// <summary>
        /// Global script context passed to every stage and to every child runner, so variables set
        /// in a sub battery remain visible after it finishes.
        /// </summary>
        private readonly GlobalRuntimeContext scriptContext;
        /// <summary>
        /// Not readonly because Abort sets it to null.
        /// </summary>
        private MenuManager menuManager;
        /// <summary>
        /// Child runner for the sub battery in progress, or null when this runner is advancing its
        /// own stages.
        /// </summary>
        private IBatteryStageRunner subBatteryRunner;
        /// <summary>
        /// Non-null only while a conditional sub battery marked LoopBattery is active; its
        /// condition is re-evaluated against this context each time the child finishes.
        /// </summary>
        private ScriptRuntimeContext loopingScriptContext;
        /// <summary>
        /// Most recent stage returned by AdvanceToNextStage; it stays unchanged while a child runs,
        /// which is what lets RunNextSubBatteryStage re-check a looping condition.
        /// </summary>
        private BatteryStageInfo currentStage;

        /// <summary>
        /// Returns the next stage to be run in the battery.
        /// </summary>
        protected abstract Task<BatteryStageInfo> AdvanceToNextStage();

        public BaseBatteryStageRunner(GlobalRuntimeContext scriptContext, MenuManager menuManager)
        {
            this.scriptContext = scriptContext;
            this.menuManager = menuManager;
        }

        /// <summary>
        /// Runs the next stage in the battery.
        /// 
        /// Returns false if there are no more stages to run.
        /// </summary>
        public async Task<bool> RunNextStage()
        {
            // A running sub battery takes priority: this battery only advances once the child
            // reports it has nothing left.
            if (await RunNextSubBatteryStage())
            {
                return true;
            }

            // The report and player data are saved at every step this runner advances itself,
            // including each step through skipped stages.
            UserAdapter.currentReport?.SaveIfNecessary();
            PlayerData.Save();

            // The warning replaces the step without advancing, so the next call repeats this check
            // before fetching a stage.
            if (SoundLevelDialog.ShouldShow)
            {
                menuManager.InitiateSoundLevelWarning();
                return true;
            }

            // A null stage from the derived class ends the battery: child runners are cleaned up
            // and false tells the caller nothing is left.
            currentStage = await AdvanceToNextStage();
            if (currentStage == null)
            {
                Cleanup();
                return false;
            }

            // Skipped stages are consumed by recursion within the same call, so several skipped
            // stages in a row cost only one RunNextStage call from the caller.
            if (!currentStage.GetShouldRun(scriptContext))
            {
                return await RunNextStage();
            }

            return await RunCurrentBatteryStage();
        }

        /// <summary>
        /// Aborts this battery, as well as any sub batteries currently being run.
        /// </summary>
        public virtual async Task Abort()
        {
            // Cleanup runs first so child runners are released even if the window handling below
            // fails.
            Cleanup();

            if (WindowManager.Instance != null)
            {
                WindowManager.Instance.DesiredFullscreen = false;
            }

            if (menuManager != null)
            {
                menuManager.PopWindowState();
            }

            // With menuManager null, a second Abort skips PopWindowState, so the window state is
            // popped at most once.
            menuManager = null;

            await Task.CompletedTask;
        }

        /// <summary>
        /// If a sub battery is being run, pops it. Otherwise, does nothing.
        /// 
        /// Returns whether the stage runner was successful in handling this request.
        /// </summary>
        public virtual bool PopSubBattery()
        {
            // Recursion reaches the deepest runner. For A running B running C: A asks B, B asks C,
            // C has no child and returns false, so B cleans up C and returns true. Only C is
            // removed, and B keeps running.
            if (subBatteryRunner != null)
            {
                if (!subBatteryRunner.PopSubBattery())
                {
                    subBatteryRunner.Cleanup();
                    subBatteryRunner = null;
                    // Clearing the looping context makes sure a popped looping sub battery is not
                    // restarted by its condition.
                    loopingScriptContext = null;
                }

                return true;
            }

            return false;
        }

        public bool HasConfiguration<T>() where T : class, IBatteryStageConfiguration
        {
            // While a child exists, its answer is returned as-is and this runner's own map is not
            // consulted. GetConfiguration, by contrast, falls back to the map.
            return subBatteryRunner?.HasConfiguration<T>() ?? batteryStageConfigurationMap.ContainsKey(typeof(T));
        }

        public T GetConfiguration<T>() where T : class, IBatteryStageConfiguration
        {
            // The innermost runner's configuration wins, and this runner's map is consulted only
            // when no child yields one.
            T config = subBatteryRunner?.GetConfiguration<T>() ?? null;
            if (config == null)
            {
                if (!batteryStageConfigurationMap.TryGetValue(typeof(T), out IBatteryStageConfiguration existingConfig))
                {
                    return null;
                }
                // The map is keyed by exact runtime type, so lookups with a base or interface type
                // T find nothing, and a hit always casts successfully.
                config = existingConfig as T;
            }
            return config;
        }

        protected void ApplyConfiguration(IBatteryStageConfiguration batteryStageConfiguration)
        {
            // A configuration stored in a child's map is visible through this runner only for as
            // long as that child exists.
            batteryStageConfigurationMap[batteryStageConfiguration.GetType()] = batteryStageConfiguration;
        }

        /// <summary>
        /// Cleans up resources associated with this battery stage runner. Must be safe to call multiple times.
        /// If there are any running resources remaining from the battery, cleans them up as well.
        /// </summary>
        public virtual void Cleanup()
        {
            // Recurses down the whole child chain. A second call finds subBatteryRunner null and
            // does nothing.
            if (subBatteryRunner != null)
            {
                subBatteryRunner.Cleanup();
                subBatteryRunner = null;
                loopingScriptContext = null;
            }
        }

        /// <summary>
        /// If there is a sub battery being run, advances it and returns true.
        /// 
        /// Otherwise, does nothing and returns false.
        /// </summary>
        protected virtual async Task<bool> RunNextSubBatteryStage()
        {
            if (subBatteryRunner != null)
            {
                if (await subBatteryRunner.RunNextStage())
                {
                    return true;
                }

                // The child has run out of stages. It is dropped here, and a looping stage may
                // replace it below.
                subBatteryRunner = null;

                if (loopingScriptContext != null)
                {
                    try
                    {
                        // currentStage is still the conditional stage that created the child,
                        // because this runner did not advance while the child ran.
                        if (currentStage is ConditionalSubBatteryStageInfo conditionalSubBatteryStageInfo && conditionalSubBatteryStageInfo.ShouldRunBattery(loopingScriptContext))
                        {
                            // A fresh runner built from the battery's stages restarts the sub
                            // battery from its first stage for the next loop iteration.
                            subBatteryRunner = new StandardBatteryStageRunner(conditionalSubBatteryStageInfo.GetBattery().Stages, scriptContext, menuManager);
                        }
                        else
                        {
                            // The condition no longer holds, so the loop ends and this runner's
                            // own stages continue.
                            loopingScriptContext = null;
                        }

                        // With a new child, this call goes straight into its first stage. Without
                        // one, this battery advances. Exceptions from that recursion are also
                        // caught below.
                        return await RunNextStage();
                    }
                    catch(ScriptRuntimeException e)
                    {
                        string stageName = "(Unknown)";
                        // currentStage is read when the exception is caught. If the recursive
                        // RunNextStage has already replaced it with another stage type, the name
                        // shown is "(Unknown)".
                        if (currentStage is ConditionalSubBatteryStageInfo failedStage)
                        {
                            stageName = failedStage.DisplayName;
                        }
                        menuManager.InitiateErrorBreak($"Script Runtime Error: Battery stage \"{stageName}\" failed with error: {e.Message}.",
                            ErrorCount.DECISION_TRACKER,
                            false,
                            true,
                            scriptContext);

                        // True means a window (the error break) is now showing, so the caller
                        // waits for it instead of treating the battery as finished.
                        return true;
                    }
                    catch(Exception e)
                    {
                        // Only the general exception path writes to the Unity log, inner exception
                        // included; script errors are reported through the error break alone.
                        Debug.LogError(e);
                        if(e.InnerException != null)
                        {
                            Debug.LogError(e.InnerException);
                        }

                        string stageName = "(Unknown)";
                        if (currentStage is ConditionalSubBatteryStageInfo failedStage)
                        {
                            stageName = failedStage.DisplayName;
                        }
                        menuManager.InitiateErrorBreak($"Script Runtime Error: Battery stage \"{stageName}\" failed with exception: {e.Message}.",
                            ErrorCount.DECISION_TRACKER,
                            false,
                            true,
                            scriptContext);

                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Returns true when a window has been started for the stage. Inline cases recurse, so
        /// their result is whatever the following stages produce, including false when the battery
        /// ends.
        /// </summary>
        protected virtual async Task<bool> RunCurrentBatteryStage()
        {
            // Type patterns are tested top to bottom, so a stage type deriving from a type listed
            // earlier is handled by the earlier case.
            switch (currentStage)
            {
                case SubBatteryStageInfo subBatteryStageInfo:
                    {
                        var battery = subBatteryStageInfo.GetBattery();
                        if (battery == null)
                        {
                            // The child is not created; an error break with NO_ASSESSMENT is shown
                            // and the battery waits on it.
                            menuManager.InitiateErrorBreak($"Missing SubBattery: {subBatteryStageInfo.DisplayText}", ErrorCount.NO_ASSESSMENT, false, true, scriptContext);
                            return true;
                        }

                        subBatteryRunner = new StandardBatteryStageRunner(battery.Stages, scriptContext, menuManager);
                        // A plain sub battery runs exactly once: with no looping context,
                        // finishing it never re-checks any condition.
                        loopingScriptContext = null;
                        // The recursive call enters the new child immediately, so the sub
                        // battery's first stage starts in this same call.
                        return await RunNextStage();
                    }
                case ConditionalSubBatteryStageInfo condSubBatteryInfo:
                    try
                    {
                        // The context is prepared once, when this stage is reached, and the same
                        // object is reused for every later loop condition check.
                        ScriptRuntimeContext loopingContext = condSubBatteryInfo.PrepareScriptContext(scriptContext);
                        // When the condition is false no child is created, and the following
                        // RunNextStage simply moves past this stage.
                        if (condSubBatteryInfo.ShouldRunBattery(loopingContext))
                        {
                            var battery = condSubBatteryInfo.GetBattery();
                            if (battery == null)
                            {
                                menuManager.InitiateErrorBreak($"Missing SubBattery: {condSubBatteryInfo.DisplayText}", ErrorCount.NO_ASSESSMENT, false, true, scriptContext);
                                return true;
                            }

                            subBatteryRunner = new StandardBatteryStageRunner(battery.Stages, scriptContext, menuManager);
                            // The prepared context is kept only for looping batteries; otherwise
                            // the child runs once, like a plain sub battery.
                            loopingScriptContext = condSubBatteryInfo.LoopBattery ? loopingContext : null;
                        }

                        // Exceptions thrown anywhere in this recursion, including inside the
                        // child's stages, land in the handlers below and are reported under this
                        // stage's name.
                        return await RunNextStage();
                    }
                    catch(ScriptRuntimeException e)
                    {
                        menuManager.InitiateErrorBreak($"Script Runtime Error: Battery stage \"{condSubBatteryInfo.DisplayName}\" failed with error: {e.Message}.",
                            ErrorCount.DECISION_TRACKER,
                            false,
                            true,
                            scriptContext);

                        return true;
                    }
                    catch(Exception e)
                    {
                        Debug.LogError(e);
                        if(e.InnerException != null)
                        {
                            Debug.LogError(e.InnerException);
                        }

                        menuManager.InitiateErrorBreak($"Script Runtime Error: Battery stage \"{condSubBatteryInfo.DisplayName}\" failed with exception: {e.Message}.",
                            ErrorCount.DECISION_TRACKER,
                            false,
                            true,
                            scriptContext);

                        return true;
                    }
                case LocalAssessmentStageInfo localAssessmentInfo:
                    {
                        var assessmentInfo = localAssessmentInfo.AssessmentInfo;
                        if (assessmentInfo == null)
                        {
                            menuManager.InitiateErrorBreak($"Missing Assessment: {localAssessmentInfo.DisplayText}", ErrorCount.NO_ASSESSMENT, false, true, scriptContext);
                            return true;
                        }
                        // An assessment without level regulation is cloned and given a
                        // LevelRegulatorTransform, and the clone is what runs.
                        if (!assessmentInfo.HasLevelRegulation())
                        {
                            assessmentInfo = CloneAndAddLevelRegulation(assessmentInfo);
                        }
                        // RunAssessment may still show a missing-module error instead of the task;
                        // either way a window is up, so true is returned.
                        RunAssessment(assessmentInfo);
                        return true;
                    }
                case SharedAssessmentStageInfo sharedAssessmentInfo:
                    {
                        var assessmentInfo = sharedAssessmentInfo.GetAssessment();
                        if (assessmentInfo == null)
                        {
                            menuManager.InitiateErrorBreak($"Missing Assessment: {sharedAssessmentInfo.DisplayText}", ErrorCount.NO_ASSESSMENT, false, true, scriptContext);
                            return true;
                        }
                        if (!assessmentInfo.HasLevelRegulation())
                        {
                            assessmentInfo = CloneAndAddLevelRegulation(assessmentInfo);
                        }
                        RunAssessment(assessmentInfo);
                        return true;
                    }
                // PL assessments go straight to RunPLAssessment, without the level-regulation step
                // or the module check.
                case LocalPLAssessmentStageInfo plAssessmentInfo:
                    {
                        var assessmentInfo = plAssessmentInfo.PLAssessmentInfo;
                        if (assessmentInfo == null)
                        {
                            menuManager.InitiateErrorBreak($"Missing Assessment: {plAssessmentInfo.DisplayText}", ErrorCount.NO_ASSESSMENT, false, true, scriptContext);
                            return true;
                        }
                        RunPLAssessment(assessmentInfo);
                        return true;
                    }
                case BreakStageInfo breakInfo:
                    // Cases that break all reach the shared return true at the end, because the
                    // MenuManager now owns the screen until it calls back into the runner.
                    menuManager.InitiateBreak(breakInfo, scriptContext);
                    break;
                case InputStageInfo inputInfo:
                    menuManager.InitiateInput(inputInfo, scriptContext);
                    break;
                case ReportStageInfo reportInfo:
                    menuManager.InitiateReport(reportInfo, scriptContext);
                    break;
                case ConfigurationStageInfo configurationInfo:
                    // A stage with no configuration object is passed over silently.
                    if (configurationInfo.BatteryStageConfiguration != null)
                    {
                        // The order matters: parameters are read from the context, the object is
                        // stored, and then its outputs are written back so later stages and
                        // scripts can see them.
                        configurationInfo.BatteryStageConfiguration.InitializeParameters(scriptContext);
                        ApplyConfiguration(configurationInfo.BatteryStageConfiguration);
                        configurationInfo.BatteryStageConfiguration.PopulateScriptContextOutputs(scriptContext);
                    }

                    return await RunNextStage();
                case IncrementProgressStageInfo incrementInfo:
                    // Adds IncrementBy to the global variable named by the current progress
                    // configuration's CurProgressKey. For example, a value of 2 with IncrementBy 1
                    // becomes 3.
                    if (HasConfiguration<ProgressConfigurationOptions>())
                    {
                        string currentProgressVar = GetConfiguration<ProgressConfigurationOptions>().CurProgressKey;
                        // A blank key or undefined variable is logged, and the stage is skipped
                        // rather than raising an error break.
                        if (string.IsNullOrWhiteSpace(currentProgressVar) || !scriptContext.VariableExists(currentProgressVar))
                        {
                            Debug.LogError($"{incrementInfo.DisplayName}: Global variable \"{currentProgressVar}\" does not exist");
                            return await RunNextStage();
                        }

                        // The existing value is read as a double, so the variable has to exist
                        // already; the check above ensures that.
                        double currentProgress = scriptContext.GetExistingValue<double>(currentProgressVar) + incrementInfo.IncrementBy;
                        scriptContext.SetExistingValue(currentProgressVar, currentProgress);

                        return await RunNextStage();
                    }
                    else
                    {
                        // Incrementing with no progress configuration is logged, and the battery
                        // continues.
                        Debug.LogError($"{incrementInfo.DisplayName}: Attempting to increment progress when no progress configuration is present.");
                        return await RunNextStage();
                    }
                case ScriptStageInfo scriptInfo:
                    try
                    {
                        // The script runs against the global context. Success continues straight
                        // to the next stage in the same call.
                        scriptInfo.Execute(scriptContext);
                        return await RunNextStage();
                    }
                    catch(ScriptRuntimeException e)
                    {
                        // Exceptions from the recursive RunNextStage above are also caught here
                        // and reported under this script stage's name.
                        menuManager.InitiateErrorBreak($"Script Runtime Error: Battery stage \"{scriptInfo.DisplayName}\" failed with error: {e.Message}.", 
                            ErrorCount.DECISION_TRACKER, 
                            false, 
                            true, 
                            scriptContext);
                    }
                    catch (Exception e)
                    {
                        // This handler differs from the previous one only in its message prefix.
                        menuManager.InitiateErrorBreak($"Script Runtime Exception: Battery stage \"{scriptInfo.DisplayName}\" failed with error: {e.Message}.", 
                            ErrorCount.DECISION_TRACKER, 
                            false, 
                            true, 
                            scriptContext);
                    }

                    // Reached only after an error break was started, which keeps the battery
                    // waiting on that window.
                    return true;
                case InstructionsStageInfo instructionsInfo:
                    menuManager.InitiateInstructions(instructionsInfo, scriptContext);
                    break;
                case SurveyStageInfo surveyInfo:
                    menuManager.InitiateSurvey(surveyInfo, scriptContext);
                    break;
                case VisualizationStageInfo vizInfo:
                    {
                        var assessmentInfo = vizInfo.AssessmentInfo;
                        // Unlike the assessment cases, a missing assessment here still returns
                        // true after the error break, with no module check.
                        if (assessmentInfo != null)
                        {
                            if (!assessmentInfo.HasLevelRegulation())
                            {
                                assessmentInfo = CloneAndAddLevelRegulation(assessmentInfo);
                            }
                            menuManager.InitiateVisualization(assessmentInfo, scriptContext);
                        }
                        else
                        {
                            menuManager.InitiateErrorBreak($"Missing Assessment: {vizInfo.DisplayText}", ErrorCount.NO_ASSESSMENT, false, true, scriptContext);
                        }
                        return true;
                    }
                case MatrixReasoningStageInfo matrixReasoningInfo:
                    menuManager.InitiateMatrixReasoning(matrixReasoningInfo, scriptContext);
                    break;
                case DogsAndMonkeysStageInfo dogsAndMonkeysInfo:
                    menuManager.InitiateDogsAndMonkeys(dogsAndMonkeysInfo, scriptContext);
                    break;
                case CorsiBlocksStageInfo corsiBlocksInfo:
                    menuManager.InitiateCorsiBlocks(corsiBlocksInfo, scriptContext);
                    break;
                case TrailMakingBaseStageInfo trailMakingInfo:
                    menuManager.InitiateTrailMakingTask(trailMakingInfo, scriptContext);
                    break;
                case WordListBaseStageInfo wordListInfo:
                    menuManager.InitiateWordListTask(wordListInfo, scriptContext);
                    break;
                case QuestionBaseStageInfo questionInfo:
                    menuManager.InitiateQuestionTask(questionInfo, scriptContext);
                    break;
                case DrawingBaseStageInfo drawingInfo:
                    menuManager.InitiateDrawingTask(drawingInfo, scriptContext);
                    break;
                case AvdatStageInfo avdatInfo:
                    menuManager.InitiateAvdatTask(avdatInfo, scriptContext);
                    break;
                case ReadingSpeedStageInfo readingSpeedInfo:
                    menuManager.InitiateReadingSpeedTask(readingSpeedInfo, scriptContext);
                    break;
                case SpaceRaceTutorialStageInfo spaceRaceTutInfo:
                    menuManager.InitiateSpaceRaceTutorial(spaceRaceTutInfo, scriptContext);
                    break;
                case CancellationTaskStageInfo cancellationInfo:
                    menuManager.InitiateCancellationTask(cancellationInfo, scriptContext);
                    break;
                case LetterNumberStageInfo letterNumberInfo:
                    menuManager.InitiateLetterNumberTask(letterNumberInfo, scriptContext);
                    break;
                case FlankerStageInfo flankerInfo:
                    menuManager.InitiateFlankerTask(flankerInfo, scriptContext);
                    break;
                case NBackStageInfo nBackInfo:
                    menuManager.InitiateNBackTask(nBackInfo, scriptContext);
                    break;
                case RuleSwitchStageInfo ruleSwitchInfo:
                    menuManager.InitiateRuleSwitchTask(ruleSwitchInfo, scriptContext);
                    break;
                case Stimuli.Pod.PodInitializationStageInfo podStageInfo:
                    // Once the pod is initialized, this stage is skipped inline instead of opening
                    // the initialization window again.
                    if (Stimuli.Pod.PodManager.Initialized)
                    {
                        return await RunNextStage();
                    }
                    else
                    {
                        menuManager.InitiatePodInitialization(podStageInfo, scriptContext);
                    }
                    break;
                case PasatPlusStageInfo pasatInfo:
                    menuManager.InitiatePasatPlusTask(pasatInfo, scriptContext);
                    break;
                case EFMatHubTaskStageInfo efMatHubInfo:
                    menuManager.InitiateEFMatHubTask(efMatHubInfo, scriptContext);
                    break;
                case EFMatFlankerTaskStageInfo efMatFlankerInfo:
                    menuManager.InitiateEFMatFlankerTask(efMatFlankerInfo, scriptContext);
                    break;
                case EFMatCountermandingTaskStageInfo efMatCountermandingInfo:
                    menuManager.InitiateEFMatCountermandingTask(efMatCountermandingInfo, scriptContext);
                    break;
                case EFMatRuleSwitchTaskStageInfo efMatRuleSwitchInfo:
                    menuManager.InitiateEFMatRuleSwitchTask(efMatRuleSwitchInfo, scriptContext);
                    break;
                case EFMatCancellationTaskStageInfo efMatCancellationInfo:
                    menuManager.InitiateEFMatCancellationTask(efMatCancellationInfo, scriptContext);
                    break;
                case EFMatMagnitudeTaskStageInfo efMatMagnitudeInfo:
                    menuManager.InitiateEFMatMagnitudeTask(efMatMagnitudeInfo, scriptContext);
                    break;
                case EFMatStroopTaskStageInfo efMatStroopInfo:
                    menuManager.InitiateEFMatStroopTask(efMatStroopInfo, scriptContext);
                    break;
                case EFMatCorsiTaskStageInfo efMatCorsiInfo:
                    menuManager.InitiateEFMatCorsiTask(efMatCorsiInfo, scriptContext);
                    break;
                case EFMatCorsiDistractorTaskStageInfo efMatCorsiDstInfo:
                    menuManager.InitiateEFMatCorsiDistractorTask(efMatCorsiDstInfo, scriptContext);
                    break;
                case EFMatNumberLineTaskStageInfo efMatNLTaskInfo:
                    menuManager.InitiateEFMatNumberLineTask(efMatNLTaskInfo, scriptContext);
                    break;
                case EFMatPasatTaskStageInfo efMatPasatInfo:
                    menuManager.InitiateEFMatPasatTask(efMatPasatInfo, scriptContext);
                    break;
                case GaborContourTaskStageInfo gaborTaskInfo:
                    menuManager.InitiateGaborContourTask(gaborTaskInfo, scriptContext);
                    break;
                case GaborContourTutorialStageInfo gaborTutorialInfo:
                    menuManager.InitiateGaborContourTutorial(gaborTutorialInfo, scriptContext);
                    break;
                case ER40StageInfo er40Info:
                    menuManager.InitiateER40Task(er40Info, scriptContext);
                    break;
                case Stimuli.Pod.PodYesNoStageInfo podYesNoInfo:
                    menuManager.InitiatePodYesNoTask(podYesNoInfo, scriptContext);
                    break;
                case Stimuli.Pod.PodOpenIntervalStageInfo podOpenIntervalInfo:
                    menuManager.InitiatePodOpenIntervalTask(podOpenIntervalInfo, scriptContext);
                    break;
                case Stimuli.Pod.PodCustomSelectionStageInfo podCustomSelectionInfo:
                    menuManager.InitiatePodCustomSelectionTask(podCustomSelectionInfo, scriptContext);
                    break;
                case AmbientNoiseStageInfo ambientNoiseInfo:
                    menuManager.InitiateAmbientMonitoring(ambientNoiseInfo, scriptContext);
                    break;
                case SunAndMoonStageInfo sunAndMoonInfo:
                    menuManager.InitiateSunAndMoonTask(sunAndMoonInfo, scriptContext);
                    break;
                case UFOStageInfo ufoInfo:
                    menuManager.InitiateUFOTask(ufoInfo, scriptContext);
                    break;
                case TriangleTraceStageInfo triangleTraceInfo:
                    menuManager.InitiateTriangleTraceTask(triangleTraceInfo, scriptContext);
                    break;
                case KBStageInfo knowledgeBuildersInfo:
                    menuManager.InitiateKnowledgeBuildersTask(knowledgeBuildersInfo, scriptContext);
                    break;
                default:
                    // Unknown stage types are logged and skipped, so they never stop the battery.
                    Debug.LogError($"Unimplemented BatteryStageInfo Support: {currentStage}");
                    return await RunNextStage();
            }

            return true;
        }

        private void RunAssessment(AssessmentInfo assessment)
        {
            // Missing modules produce a MISSING_MODULE error break instead of launching the task.
            if (!assessment.GetHasRequiredModules())
            {
                menuManager.InitiateErrorBreak($"Missing Module for assessment: {assessment.Name}", ErrorCount.MISSING_MODULE, false, true, scriptContext);
                return;
            }
            // The assessment's testing features decide whether the incoming transition is hidden.
            menuManager.InitiateTask(assessment, scriptContext, assessment.TestingFeatures.GetHideIncomingTransition());
        }

        private void RunPLAssessment(PLAssessmentInfo assessment)
        {
            menuManager.InitiatePLTask(assessment, scriptContext, assessment.PLTestingFeatures.GetHideIncomingTransition());
        }

        /// <summary>
        /// Static and returns the clone; the caller replaces its local reference with this result.
        /// </summary>
        private static AssessmentInfo CloneAndAddLevelRegulation(AssessmentInfo assessment)
        {
            assessment = assessment.Clone();

            // Create a level regulator transform
            Stimuli.Transforms.LevelRegulatorTransform levelRegulator = new Stimuli.Transforms.LevelRegulatorTransform();

            // The transform is appended to the clone's transform collection, so it runs after any
            // transforms already present.
            assessment.StimulusCollection.TransformCollection.Transforms.Add(levelRegulator);

            // give it a name
            levelRegulator.ItemTitle = "Level Regulation";

            // Links the transform back to the collection it was just added to.
            levelRegulator.SetParent(assessment.StimulusCollection.TransformCollection);

            return assessment;
        }
    }
}
