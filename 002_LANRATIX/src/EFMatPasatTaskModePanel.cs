/*
 * Pasat variant of the EFMat task panel. BeginTask records the serialized stage info and scripting
 * context as logging metadata, then the base BeginEFMatTask calls the overridden CreateController.
 * The controller's config comes from the stage info when it is an EFMatPasatTaskStageInfo,
 * covering timing, remedial settings and practice and assessment trial counts; otherwise fixed
 * defaults apply.
 */
using zalsatiaAssignments;
using EFMatPasat;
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

public class EFMatPasatTaskModePanel : EFMatTaskModePanel
{
    #region object state

    /// <summary>
    /// Assigned in the inspector and handed to the controller as its view elements.
    /// </summary>
    [SerializeField] 
    protected EFMatPasatTaskControllerViewElements controllerViewElements;

    protected override EFMatGeneralTaskController CreateController()
    {
        return new EFMatPasatTaskController().Configure(
            new EFMatPasatTaskControllerConfig
            {
                viewElements = controllerViewElements,
                taskConfg = CreateTaskConfig()
            }
        ) as EFMatPasatTaskController;
    }

    EFMatPasatTaskConfig CreateTaskConfig()
    {
        // A null stage info, or any other stage type, makes the as-cast null and falls through to
        // the defaults.
        var stageInfo = baseStageInfo as EFMatPasatTaskStageInfo;
        if(stageInfo != null)
        {
            // NumPracticeTrials and NumAssessmentTrials become the per-block trial counts; the
            // timing values are cast to float.
            return new EFMatPasatTaskConfig()
            {                
                taskOnly = stageInfo.TaskOnly,
                enableTutorial = stageInfo.EnableTutorial,
                enablePractice = stageInfo.EnablePractice,
                enableRemedial = stageInfo.EnableRemedial,
                LoggingMeta = _loggingMeta,
                TimingConfig = new EFMatPasatTimingConfig()
                {
                    StimPrepDuration = (float)stageInfo.StimPrepDuration,
                    CueDuration = (float)stageInfo.CueDuration,
                    ResponseTime = (float)stageInfo.ResponseTime,
                    PracticeResponseHighlightTime = (float)stageInfo.PracticeResponseHighlightTime
                },
                usingRemedial = stageInfo.UsingRemedial,
                practiceErrorsForRemedial = stageInfo.PracticeErrorsForRemedial,
                numTrialsPerPracticeBlock = stageInfo.NumPracticeTrials,
                numTrialsPerBlock = stageInfo.NumAssessmentTrials
            };
        }
        return CreateDefaultTaskConfig();
    }

    EFMatPasatTaskConfig CreateDefaultTaskConfig()
    {
        // Defaults are 6 practice trials and 21 assessment trials per block, a 1-second stimulus
        // prep, a 3-second cue, a 30-second response and a 0.5-second practice highlight.
        return new EFMatPasatTaskConfig() 
        {                
            taskOnly = false,
            enableTutorial = true,
            enablePractice = true,
            enableRemedial = true,
            LoggingMeta = _loggingMeta,
            TimingConfig = new EFMatPasatTimingConfig()
            {
                StimPrepDuration = 1, //base 1, post 2
                CueDuration = 3, //base 3, post 10
                ResponseTime = 30f, //base 30, post 15
                PracticeResponseHighlightTime = 0.5f
            },
            usingRemedial = true,
            practiceErrorsForRemedial = 1, // base 1
            numTrialsPerPracticeBlock = 6,
            numTrialsPerBlock = 21
        };
    }

    #endregion




    #region Begin

    public void BeginTask(EFMatPasatTaskStageInfo baseStageInfo, GlobalRuntimeContext scriptContext)
    {
        Debug.Log("[EFMatPasatTaskModePanel] BeginTask\n");

        // Built before BeginEFMatTask so that CreateTaskConfig can copy it. Both arguments must be
        // non-null, since each is serialized.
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
