/*
 * Runs the flanker task through the congruency panel's view elements, with a flanker controller
 * and a plain congruency config. Stimulus type, round counts, jitter, timing and the remedial
 * setting come from flanker stage info when the inherited baseStageInfo holds one, and from fixed
 * defaults otherwise. BeginTask stores logging metadata, starts the shared EFMat flow, then shows
 * the quit panel.
 */
using RALNOFEN.Scripting;
using EFMat;
using EFMatFlanker;
using EFMatCongruency;
using Stimuli;
using UnityEngine;

public class EFMatFlankerTaskModePanel : EFMatCongruencyTaskModePanel
{
    public GeneralPartLog trialLog;

    protected override EFMatGeneralTaskController CreateController()
    {
        // Because of the as cast, this returns null if Configure's result is not a flanker
        // controller.
        return new EFMatFlankerTaskController().Configure(new EFMatCongruencyTaskControllerConfig
        {
            viewElements = controllerViewElements,
            taskConfg = CreateTaskConfig()
        }) as EFMatFlankerTaskController;
    }

    private EFMatCongruencyTaskConfig CreateTaskConfig()
    {
        // Null or non-flanker stage info fails the pattern match and falls through to the
        // defaults.
        if (baseStageInfo is EFMatFlankerTaskStageInfo flankerTaskInfo)
        {
            // Every setting here copies the stage info, with timing values cast to float.
            // jitterAmount is assigned only on this path.
            return new EFMatCongruencyTaskConfig
            {
                LoggingMeta = _loggingMeta,
                taskOnly = flankerTaskInfo.TaskOnly,
                enableTutorial = flankerTaskInfo.EnableTutorial,
                enablePractice = flankerTaskInfo.EnablePractice,
                enableRemedial = flankerTaskInfo.EnableRemedial,
                stimType = flankerTaskInfo.StimType,
                TimingConfig = new EFMatCongruencyTimingConfig
                {
                    responseTime = (float)flankerTaskInfo.ResponseTime,
                    stimDisplayTime = (float)flankerTaskInfo.StimDisplayTime,
                    feedbackTime = (float)flankerTaskInfo.FeedbackTime,
                    itiTime = (float)flankerTaskInfo.ITITime,
                },
                practiceRoundsPerStim = flankerTaskInfo.PracticeRoundsPerStim,
                assessmentRoundsPerStim = flankerTaskInfo.AssessmentRoundsPerStim,
                usingJitter = flankerTaskInfo.UsingJitter,
                jitterAmount = flankerTaskInfo.JitterAmount,
                skipEndScreen = flankerTaskInfo.SkipEndScreen,
                practiceErrorsForRemedial = flankerTaskInfo.PracticeErrorsForRemedial,
            };
        }
        return CreateDefaultTaskConfig();
    }

    private EFMatCongruencyTaskConfig CreateDefaultTaskConfig()
    {
        // Fallback with all phases enabled, Shapes stimuli, 2 practice and 4 assessment rounds per
        // stimulus, and practiceErrorsForRemedial of 4. Jitter is off and no jitterAmount is set.
        return new EFMatCongruencyTaskConfig
        {
            LoggingMeta = _loggingMeta,
            taskOnly = false,
            enableTutorial = true,
            enablePractice = true,
            enableRemedial = true,
            stimType = EFMatCongruencyDatasetItem.StimType.Shapes,
            TimingConfig = new EFMatCongruencyTimingConfig
            {
                responseTime = 15.0f,
                stimDisplayTime = 1.0f,
                feedbackTime = 1.5f,
                itiTime = 0.5f,
            },
            practiceRoundsPerStim = 2,
            assessmentRoundsPerStim = 4,           
            usingJitter = false,
            skipEndScreen = true,
            practiceErrorsForRemedial = 4,
        };
    }

    /// <summary>
    /// The parameter shadows the inherited baseStageInfo field that CreateTaskConfig reads.
    /// </summary>
    public void BeginTask(EFMatFlankerTaskStageInfo baseStageInfo, GlobalRuntimeContext scriptContext)
    {
        Debug.Log("[EFMatFlankerTaskModePanel] BeginTask\n");

        // Set before BeginEFMatTask, so configs built from that call onward carry this stage's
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
