/*
 * Runs the Stroop task on top of the comparison panel, reusing its view elements with a Stroop
 * controller and a Stroop config. CreateTaskConfig overrides the base method, so any base-class
 * call to it also gets this version. Settings come from Stroop stage info in the inherited
 * baseStageInfo, or fall back to fixed defaults. BeginTask stores logging metadata before the
 * shared EFMat start and the quit panel.
 */
using RALNOFEN.Scripting;
using EFMat;
using EFMatComparison;
using EFMatStroop;
using Stimuli;
using UnityEngine;

public class EFMatStroopTaskModePanel : EFMatComparisonTaskModePanel
{
    protected override EFMatGeneralTaskController CreateController()
    {
        // Because of the as cast, this returns null if Configure gives back another type.
        return new EFMatStroopController().Configure(new EFMatComparisonTaskControllerConfig
        {
            viewElements = controllerViewElements,
            taskConfg = CreateTaskConfig(),
        }) as EFMatStroopController;
    }

    /// <summary>
    /// Returns a Stroop config through the comparison config type. Null or non-Stroop stage info
    /// goes to the defaults.
    /// </summary>
    protected override EFMatComparisonTaskConfig CreateTaskConfig()
    {
        if (baseStageInfo is EFMatStroopTaskStageInfo stroopTaskInfo)
        {
            // The numeric range, trials per condition, stimulus sizes and remedial settings copy
            // the stage info, the three timing values are cast to float, and UseSubmitButton maps
            // to useSubmit.
            return new EFMatStroopTaskConfig
            {
                taskOnly = stroopTaskInfo.TaskOnly,
                enableTutorial = stroopTaskInfo.EnableTutorial,
                enablePractice = stroopTaskInfo.EnablePractice,
                enableRemedial = stroopTaskInfo.EnableRemedial,
                LoggingMeta = _loggingMeta,
                stimType = stroopTaskInfo.StimType,
                TimingConfig = new EFMatStroopTimingConfig
                {
                    highlightTime = (float)stroopTaskInfo.HighlightTime,
                    feedbackTime = (float)stroopTaskInfo.FeedbackTime,
                    responseTime = (float)stroopTaskInfo.ResponseTime,
                },
                numberOfTrialsPerCondition = stroopTaskInfo.NumberOfTrialsPerCondition,
                numberOfStimulusSizes = stroopTaskInfo.NumberOfStimulusSizes,
                min = stroopTaskInfo.Min,
                max = stroopTaskInfo.Max,
                minDiff = stroopTaskInfo.MinDiff,
                usingRemedial = stroopTaskInfo.UsingRemedial,
                practiceErrorsForRemedial = stroopTaskInfo.PracticeErrorsForRemedial,
                useSubmit = stroopTaskInfo.UseSubmitButton,
            };
        }
        return CreateDefaultTaskConfig();
    }

    /// <summary>
    /// Fallback with Animals stimuli, 20 trials per condition, 2 stimulus sizes, min 2, max 6 and
    /// minDiff 2, remedial on after 1 practice error, and the submit button enabled.
    /// </summary>
    private EFMatStroopTaskConfig CreateDefaultTaskConfig()
    {
        EFMatComparisonDatasetItem.StimType stimType = EFMatComparisonDatasetItem.StimType.Animals;

        return new EFMatStroopTaskConfig
        {
            taskOnly = false,
            enableTutorial = true,
            enablePractice = true,
            enableRemedial = true,
            LoggingMeta = _loggingMeta,
            stimType = stimType,
            TimingConfig = new EFMatStroopTimingConfig { highlightTime = 0.5f, feedbackTime = 1.5f, responseTime = 15.0f },
            numberOfTrialsPerCondition = 20,
            numberOfStimulusSizes = 2,
            min = 2,
            max = 6,
            minDiff = 2,
            usingRemedial = true,
            practiceErrorsForRemedial = 1,
            useSubmit = true
        };
    }

    /// <summary>
    /// The parameter shadows the inherited baseStageInfo field that CreateTaskConfig reads.
    /// </summary>
    public void BeginTask(EFMatStroopTaskStageInfo baseStageInfo, GlobalRuntimeContext scriptContext)
    {
        Debug.Log("[EFMatStroopTaskModePanel] BeginTask\n");

        // Set before BeginEFMatTask, so a config built from that call onward carries this stage's
        // metadata.
        _loggingMeta = new EFMatLoggingMeta
        {
            serializedBatteryStageInfo = baseStageInfo.Serialize(),
            serializedScriptingContext = scriptContext.Serialize()
        };

        BeginEFMatTask(baseStageInfo, scriptContext);
        ShowQuitPanel();
    }
}
