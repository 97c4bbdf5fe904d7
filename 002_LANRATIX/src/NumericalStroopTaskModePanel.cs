/*
 * Runs a numerical Stroop stage directly on ModePanel. BeginTask builds a controller from the
 * stage info, scripting context and view elements, starts it with ControllerDone as its completion
 * callback, then offers a quit panel. FinishTask aborts the battery if the user confirmed
 * quitting, and otherwise advances to the next battery stage.
 */
using RALNOFEN.Audio;
using RALNOFEN.Scripting;
using RALNOFEN.Study;
using RALNOFEN.UI.Panels;
using RALNOFEN.Users;
using RALNOFEN.Utility;
using EFMat;
using Stimuli;
using UnityEngine;
using NumericalStroop;

public class NumericalStroopTaskModePanel : ModePanel
{
    [SerializeField]
    private QuitPanelViewElements quitPanelViewElements;
    private QuitPanel _quitPanel;
    /// <summary>
    /// Only OnConfirmedQuit sets this; FinishTask uses it to pick AbortBattery over
    /// AdvanceBatteryStage.
    /// </summary>
    private bool      _isAborting;

    [SerializeField]
    private NumericalStroopControllerViewElements controllerViewElements;
    private NumericalStroopController             _controller;
    private bool                                  _partHasBegun;

    private NumericalStroopController CreateController(
        NumericalStroopTaskStageInfo baseStageInfo,
        GlobalRuntimeContext         scriptContext)
    {
        // studyMode is read from the global lock flag when the config is created, not later.
        var config = new NumericalStroopControllerConfig
        {
            viewElements  = controllerViewElements,
            baseStageInfo = baseStageInfo,
            scriptContext = scriptContext,
            studyMode     = IsStudyMode(),
        };

        return new NumericalStroopController(config);
    }

    public void BeginTask(
        NumericalStroopTaskStageInfo baseStageInfo,
        GlobalRuntimeContext         scriptContext)
    {
        _controller = CreateController(baseStageInfo, scriptContext);
        // The callback is registered before the quit panel appears, so completion and a confirmed
        // quit both end in FinishTask.
        _controller.Begin(ControllerDone);
        ShowQuitPanel();
    }


    private void ControllerDone()
    {
        FinishTask();
    }

    private void ShowQuitPanel()
    {
        // When global data is locked, no quit panel is created or shown. Otherwise a single
        // QuitPanel is created lazily and reused.
        var isQuittable = CanQuit();
        if (!isQuittable) return;
        if (_quitPanel == null) _quitPanel = new QuitPanel();
        _quitPanel.Present(isQuittable, quitPanelViewElements, OnConfirmedQuit);
    }

    private void OnConfirmedQuit()
    {
        _isAborting = true;
        FinishTask();
    }

    private bool IsStudyMode()
    {
        return PlayerData.GlobalData.IsLocked;
    }

    private bool CanQuit()
    {
        if (PlayerData.GlobalData.IsLocked || IsStudyMode())
        {
            return false;
        }

        return true;
    }

    private void FinishTask()
    {
        if (_isAborting)
        {
            BatteryManager.AbortBattery();
        }
        else
        {
            BatteryManager.AdvanceBatteryStage();
        }
    }

    public override void FocusAcquired()
    {
    }

    public override void FocusLost()
    {
    }
}
