/*
 * Starts a comparison task with a controller built from the serialized view elements and a task
 * config. BeginTask first stores the serialized stage info and scripting context in _loggingMeta,
 * then calls the inherited BeginEFMatTask and shows the quit panel.
 */
using UnityEngine;
using UnityEngine.UI;
using RALNOFEN.Scripting;
using Stimuli;
using EFMat;
using EFMatComparison;

/// <summary>
/// The panel for controlling assessment tasks.
/// </summary>
public class EFMatComparisonTaskModePanel : EFMatTaskModePanel
{
    [SerializeField] protected EFMatComparisonTaskControllerViewElements controllerViewElements;
    
    protected override EFMatGeneralTaskController CreateController()
    {
        return new EFMatComparisonTaskController().Configure(new EFMatComparisonTaskControllerConfig()
        {
            viewElements = this.controllerViewElements,
            taskConfg = CreateTaskConfig()
        }) as EFMatComparisonTaskController;
    }

    /// <summary>
    /// Only the logging metadata is set here; every other option keeps EFMatComparisonTaskConfig's
    /// own defaults. Because this method is virtual, a subclass override is what CreateController
    /// actually uses.
    /// </summary>
    protected virtual EFMatComparisonTaskConfig CreateTaskConfig()
    {
        return new EFMatComparisonTaskConfig()
        {
            LoggingMeta = _loggingMeta,
        };
    }

    public void BeginTask(EFMatComparisonTaskStageInfo baseStageInfo, GlobalRuntimeContext scriptContext)
    {
        Debug.Log("[EFMatComparisonTaskModePanel] BeginTask\n");
        _loggingMeta = new EFMatLoggingMeta()
        {
            serializedBatteryStageInfo = baseStageInfo.Serialize(),
            serializedScriptingContext = scriptContext.Serialize()
        };
        BeginEFMatTask(baseStageInfo, scriptContext);
        ShowQuitPanel();
    }
}
