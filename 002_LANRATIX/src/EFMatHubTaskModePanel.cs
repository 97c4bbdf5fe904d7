using zalsatiaAssignments;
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

/// <summary>
/// Runs one hub controller, offers a quit panel when quitting is allowed, and hands back to
/// BatteryManager once the controller finishes or the user quits.
/// </summary>
public class EFMatHubTaskModePanel : ModePanel
{




    #region object state

    public bool useEngine;

    [SerializeField]
    QuitPanelViewElements quitPanelViewElements;
    QuitPanel _quitPanel;

    bool _isAborting;

    [SerializeField] 
    protected EFMatHubControllerViewElements controllerViewElements;
    protected EFMatHubController _controller;
    /// <summary>
    /// The "as" cast gives null if Configure returns anything other than an EFMatHubController.
    /// </summary>
    EFMatHubController CreateController(EFMatHubTaskStageInfo baseStageInfo, GlobalRuntimeContext scriptContext)
    {
        return new EFMatHubController().Configure(
            new EFMatHubControllerConfig
            {
                viewElements = controllerViewElements,
                taskConfig = CreateTaskConfig()
            }
        ) as EFMatHubController;
    }

    EFMatHubTaskConfig CreateTaskConfig()
    {
        return new EFMatHubTaskConfig();
    }

    bool _partHasBegun;

    #endregion




    #region Begin

    public void BeginTask(EFMatHubTaskStageInfo baseStageInfo, GlobalRuntimeContext scriptContext)
    {
        Debug.Log("[EFMatHubTaskModePanel] BeginTask\n");
        
        // The controller must exist and be started before the quit panel is shown, because
        // quitting ends the task through FinishTask.
        _controller = CreateController(baseStageInfo, scriptContext);
        // The controller calls ControllerDone when it completes, and that advances the battery.
        _controller.Begin(ControllerDone, null);
        
        ShowQuitPanel();        // last because shownQuitPanel is potentially a long-lasting coroutine        
    }

    #endregion




    #region Controller Done

    protected void ControllerDone(TaskPattern.ITaskController controller)
    {
        FinishTask();
    }

    #endregion




    #region Quitting

    protected void ShowQuitPanel()
    {
        // Quit is offered only when global data is not locked. Otherwise no panel is created.
        var canQuit = CanQuit();
        if (!canQuit)
        {
            return;
        }
        
        // One QuitPanel is created lazily and reused on later calls.
        if (_quitPanel == null)
        {
            _quitPanel = new QuitPanel();
        }
        _quitPanel.Present(canQuit, quitPanelViewElements, () =>
        {
            OnConfirmedQuit();
        });
    }

    void OnConfirmedQuit()
    {
        // Must be set before FinishTask so the battery aborts instead of advancing.
        _isAborting = true;
        FinishTask();
    }

    bool IsStudyMode()
    {
        return PlayerData.GlobalData.IsLocked;
    }
    /// <summary>
    /// IsStudyMode reads the same IsLocked flag, so quitting is blocked exactly when global data is
    /// locked.
    /// </summary>
    bool CanQuit()
    {
        if(PlayerData.GlobalData.IsLocked || IsStudyMode()) 
        {
            return false;
        }
        return true;
    }
    #endregion




    #region Finishing

    protected void FinishTask()
    {
        // this is a special case down at the bottom of the battery stack to avoid propagating a dynamic variable throughout the whole app
        // this is a special case battery that the experimenters can click 'abort' in the global canvas in order to quit the battery
        // in this case, we want the BatteryManager to abort all the way back to the profile page, instead of doing the standard behavior to play the next battery
        if(_isAborting)
        {
            BatteryManager.AbortBattery();
        }
        else
        {
            BatteryManager.AdvanceBatteryStage();
        }
    }

    #endregion




    #region IModePanel

    /// <summary>
    /// Focus changes need no handling here. These overrides satisfy ModePanel.
    /// </summary>
    public override void FocusAcquired(){}
    public override void FocusLost(){}

    #endregion
}   
