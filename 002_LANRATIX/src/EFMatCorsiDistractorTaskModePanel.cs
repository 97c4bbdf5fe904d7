/*
 * Runs the Corsi distractor variant on top of the congruency panel. It reuses the inherited view
 * elements but pairs them with a distractor controller and a distractor config. Timing comes from
 * the stage info when it is distractor stage info, and from fixed defaults otherwise. BeginTask
 * stores logging metadata before starting the shared EFMat flow and showing the quit panel.
 */
using RALNOFEN.Scripting;
using EFMat;
using EFMatCorsiDistractor;
using EFMatCongruency;
using Stimuli;
using UnityEngine;

public class EFMatCorsiDistractorTaskModePanel : EFMatCongruencyTaskModePanel
{
    protected override EFMatGeneralTaskController CreateController()
    {
        return new EFMatCorsiDistractorController().Configure(new EFMatCongruencyTaskControllerConfig
        {
            viewElements = controllerViewElements,
            taskConfg = CreateTaskConfig()
        }) as EFMatCorsiDistractorController;
    }

    private EFMatCongruencyTaskConfig CreateTaskConfig()
    {
        // Reads the inherited baseStageInfo field, not a BeginTask argument; null or any other
        // stage type fails the pattern match and falls through to the defaults.
        if (baseStageInfo is EFMatCorsiDistractorTaskStageInfo corsiDistractorTaskInfo)
        {
            // The distractor config is returned through the congruency config type. Only logging
            // metadata and the five timing values are set, each timing value cast to float.
            return new EFMatCorsiDistractorTaskConfig
            {
                LoggingMeta = _loggingMeta,
                TimingConfig = new EFMatCorsiDistractorTimingConfig
                {
                    responseTime = (float)corsiDistractorTaskInfo.ResponseTime,
                    feedbackTime = (float)corsiDistractorTaskInfo.FeedbackTime,
                    itiTime = (float)corsiDistractorTaskInfo.ITITime,
                    stimDisplayTime = (float)corsiDistractorTaskInfo.StimDisplayTime,
                    preTaskTime = (float)corsiDistractorTaskInfo.PreTaskTime,
                }
            };
        }
        return CreateDefaultTaskConfig();
    }

    /// <summary>
    /// Used whenever the stage info is absent or of another type, so in that case these literals
    /// alone decide the timing.
    /// </summary>
    private EFMatCorsiDistractorTaskConfig CreateDefaultTaskConfig()
    {
        return new EFMatCorsiDistractorTaskConfig
        {
            LoggingMeta = _loggingMeta,
            TimingConfig = new EFMatCorsiDistractorTimingConfig
            {
                responseTime = 15.0f,
                feedbackTime = 1.5f,
                itiTime = 0.5f,
                stimDisplayTime = 1.0f,
                preTaskTime = 0.5f
            }
        };       
    }

    public void BeginTask(EFMatCorsiDistractorTaskStageInfo baseStageInfo, GlobalRuntimeContext scriptContext)
    {
        // The parameter shadows the inherited baseStageInfo field that CreateTaskConfig reads.
        Debug.Log("[EFMatCorsiDistractorTaskModePanel] BeginTask\n");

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
