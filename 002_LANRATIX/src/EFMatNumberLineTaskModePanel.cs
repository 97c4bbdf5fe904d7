/*
 * Number-line variant of the EFMat task panel. BeginTask records the serialized stage info and
 * scripting context as logging metadata, then hands off to the base BeginEFMatTask, which calls
 * the overridden CreateController. That controller's config is built from the stage info when it
 * is an EFMatNumberLineTaskStageInfo, and from fixed defaults otherwise.
 */
using zalsatiaAssignments;
using EFMatNumberLine;
using Stimuli;
using RALNOFEN.Scripting;
using RALNOFEN.UI.Panels;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using EFMat;
using EFMat.Instructions;
using E7.Native;
using zalsatiaAssignments.ADT;
using RALNOFEN.Users;

public class EFMatNumberLineTaskModePanel : EFMatTaskModePanel
{
    #region object state

    [SerializeField] 
    protected EFMatNumberLineTaskControllerViewElements controllerViewElements;

    protected override EFMatGeneralTaskController CreateController()
    {
        return new EFMatNumberLineTaskController().Configure(
            new EFMatNumberLineTaskControllerConfig
            {
                viewElements = controllerViewElements,
                taskConfig = CreateTaskConfig()
            }
        ) as EFMatNumberLineTaskController;
    }
    
    EFMatNumberLineTaskConfig CreateTaskConfig()
    {
        // The base field may hold any GeneralBatteryStageInfo, including null on routed starts,
        // because this class keeps the base CreateAStageInfo. The as-cast yields null in both
        // cases, which selects the defaults.
        var stageInfo = baseStageInfo as EFMatNumberLineTaskStageInfo;
        if(stageInfo != null)
        {
            // Copies each stage setting one to one; the three timing values are cast to float for
            // EFMatNumberlineTimingConfig.
            return new EFMatNumberLineTaskConfig()
            {                
                taskOnly = stageInfo.TaskOnly,
                enableTutorial = stageInfo.EnableTutorial,
                enablePractice = stageInfo.EnablePractice,
                enableRemedial = stageInfo.EnableRemedial,
                LoggingMeta = _loggingMeta,
                numberSetLabel = stageInfo.NumberType,
                useSubmit = stageInfo.UseSubmitButton,
                TimingConfig = new EFMatNumberlineTimingConfig()
                {
                    responseTime = (float)stageInfo.ResponseTimeoutTime,
                    highlightTime = (float)stageInfo.HighlightTime,
                    markDisplayTime = (float)stageInfo.MarkDisplayTime
                },
                usingRemedial = stageInfo.UsingRemedial,
                practiceErrorsForRemedial = stageInfo.PracticeErrorsForRemedial
            };
        }
        return CreateDefaultTaskConfig();
    }

    EFMatNumberLineTaskConfig CreateDefaultTaskConfig()
    {
        // Defaults are whole numbers, no submit button, a 15-second response window, a 0.5-second
        // highlight, a 2-second mark display, and practiceErrorsForRemedial of 1.
        return new EFMatNumberLineTaskConfig()
        {                
            taskOnly = false,
            enableTutorial = true,
            enablePractice = true,
            enableRemedial = true,
            LoggingMeta = _loggingMeta,
            numberSetLabel = EFMatNumberLineDatasetItem.NumberSetLabel.WholeNumbers,
            useSubmit = false,
            TimingConfig = new EFMatNumberlineTimingConfig()
            {
                responseTime = 15, // base 15
                highlightTime = 0.5f,
                markDisplayTime = 2,
            },
            usingRemedial = true,
            practiceErrorsForRemedial = 1 // base 1
        };
    }
    #endregion




    #region Begin

    public void BeginTask(EFMatNumberLineTaskStageInfo baseStageInfo, GlobalRuntimeContext scriptContext)
    {
        Debug.Log("[EFMatNumberLineTaskModePanel] BeginTask\n");

        // Must be set before BeginEFMatTask, because CreateTaskConfig copies _loggingMeta into the
        // task config. Both arguments must be non-null, since each is serialized here.
        _loggingMeta = new EFMatLoggingMeta()
        {
            serializedBatteryStageInfo = baseStageInfo.Serialize(),
            serializedScriptingContext = scriptContext.Serialize()
        };
        BeginEFMatTask(baseStageInfo, scriptContext);
        
        ShowQuitPanel();        // last because shownQuitPanel is potentially a long-lasting coroutine        
    }
    #endregion
}   
