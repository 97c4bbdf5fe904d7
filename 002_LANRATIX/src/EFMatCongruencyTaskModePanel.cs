/*
 * Builds and starts the congruency task for a battery stage. BeginTask records the serialized
 * stage and scripting context as logging metadata, then hands off to the inherited EFMat start
 * routine and shows the quit panel. CreateController pairs the view elements with a config that
 * carries that metadata.
 */
using RALNOFEN.Scripting;
using EFMat;
using EFMatCongruency;
using Stimuli;
using UnityEngine;

public class EFMatCongruencyTaskModePanel : EFMatTaskModePanel
{
    [SerializeField]
    protected EFMatCongruencyTaskControllerViewElements controllerViewElements;

    protected override EFMatGeneralTaskController CreateController()
    {
        // Configure's result goes through an as cast, so this returns null if that result is not a
        // congruency controller.
        return new EFMatCongruencyTaskController().Configure(new EFMatCongruencyTaskControllerConfig
        {
            viewElements = controllerViewElements,
            taskConfg = CreateTaskConfig()
        }) as EFMatCongruencyTaskController;
    }

    private EFMatCongruencyTaskConfig CreateTaskConfig()
    {
        return new EFMatCongruencyTaskConfig
        {
            LoggingMeta = _loggingMeta
        };       
    }

    public void BeginTask(EFMatCongruencyTaskStageInfo baseStageInfo, GlobalRuntimeContext scriptContext)
    {
        Debug.Log("[EFMatCongruencyTaskModePanel] BeginTask\n");

        // Assigned before BeginEFMatTask, so any config built from that call onward carries this
        // stage's serialized metadata.
        _loggingMeta = new EFMatLoggingMeta
        {
            serializedBatteryStageInfo = baseStageInfo.Serialize(),
            serializedScriptingContext = scriptContext.Serialize()
        };

        BeginEFMatTask(baseStageInfo, scriptContext);
        ShowQuitPanel();
    }
}
