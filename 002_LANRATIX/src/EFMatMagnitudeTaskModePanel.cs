/*
 * Runs the number-magnitude variant of the comparison task on the comparison panel's view
 * elements. CreateController builds an EFMatMagnitudeController from the comparison controller
 * config. The overridden CreateTaskConfig always sets the stimulus type to Numbers and attaches a
 * magnitude timing config. It takes the remaining settings from an EFMatMagnitudeTaskStageInfo
 * when baseStageInfo is one, and from fixed defaults otherwise.
 */
using UnityEngine;
using UnityEngine.UI;
using RALNOFEN.Scripting;
using Stimuli;
using EFMat;
using EFMatComparison;
using EFMatMagnitude;

/// <summary>
/// The panel for controlling assessment tasks.
/// </summary>
public class EFMatMagnitudeTaskModePanel : EFMatComparisonTaskModePanel
{
    /// <summary>
    /// Reuses the inherited controllerViewElements field, so the comparison panel's Inspector
    /// wiring also serves this controller. As in the base class, a Configure result of another type
    /// becomes null through the as-cast.
    /// </summary>
    protected override EFMatGeneralTaskController CreateController()
    {
        return new EFMatMagnitudeController().Configure(new EFMatComparisonTaskControllerConfig()
        {
            viewElements = this.controllerViewElements,
            taskConfg = CreateTaskConfig()
        }) as EFMatMagnitudeController;
    }
    protected override EFMatComparisonTaskConfig CreateTaskConfig()
    {
        EFMatMagnitudeTaskStageInfo stageInfo = this.baseStageInfo as EFMatMagnitudeTaskStageInfo;
        if (stageInfo != null)
        {
            // enableRemedial and usingRemedial are copied as separate settings. The three timing
            // values are converted to float for EFMatMagnitudeTimingConfig.
            return new EFMatComparisonTaskConfig()
            {   
                taskOnly = stageInfo.TaskOnly,
                enableTutorial = stageInfo.EnableTutorial,
                enablePractice = stageInfo.EnablePractice,
                enableRemedial = stageInfo.EnableRemedial,
                LoggingMeta = _loggingMeta,
                stimType = EFMatComparisonDatasetItem.StimType.Numbers,
                numberSetLabel = stageInfo.NumberType,
                TimingConfig = new EFMatMagnitudeTimingConfig()
                {
                    highlightTime = (float)stageInfo.HighlightTime,
                    feedbackTime = (float)stageInfo.FeedbackTime,
                    responseTime = (float)stageInfo.ResponseTime
                },
                useSubmit = stageInfo.UseSubmitButton,
                usingRemedial = stageInfo.UsingRemedial,
                practiceErrorsForRemedial = stageInfo.PracticeErrorsForRemedial
            };
        }
        else
        {
            return CreateDefaultTaskConfig();
        }
    }

    /// <summary>
    /// The defaults enable tutorial, practice and remedial, use whole numbers, and set highlight,
    /// feedback and response times of 0.5, 1.5 and 15. practiceErrorsForRemedial is 1 here, against
    /// 2 in the cancellation defaults.
    /// </summary>
    private EFMatComparisonTaskConfig CreateDefaultTaskConfig()
    {
        return new EFMatComparisonTaskConfig()
        {
            taskOnly = false,
            enableTutorial = true,
            enablePractice = true,
            enableRemedial = true,
            LoggingMeta = _loggingMeta,
            stimType = EFMatComparisonDatasetItem.StimType.Numbers,
            numberSetLabel = EFMatComparisonDatasetItem.NumberSetLabel.WholeNumbers,
            TimingConfig = new EFMatMagnitudeTimingConfig()
            {
                highlightTime = 0.5f,
                feedbackTime = 1.5f,
                responseTime = 15f
            },
            useSubmit = true,
            usingRemedial = true,
            practiceErrorsForRemedial = 1
        };
    }
    /// <summary>
    /// This sits beside the inherited BeginTask with a different stage info parameter type, so the
    /// compile-time type of the caller's argument decides which overload runs.
    /// </summary>
    public void BeginTask(EFMatMagnitudeTaskStageInfo baseStageInfo, GlobalRuntimeContext scriptContext)
    {
        Debug.Log("[EFMatMagnitudeTaskModePanel] BeginTask\n");
        _loggingMeta = new EFMatLoggingMeta()
        {
            serializedBatteryStageInfo = baseStageInfo.Serialize(),
            serializedScriptingContext = scriptContext.Serialize()
        };
        BeginEFMatTask(baseStageInfo, scriptContext);
        ShowQuitPanel();
    }
}
