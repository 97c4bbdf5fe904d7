/*
 * Base mode panel that starts an EFMat task controller and routes its completion. A task starts
 * either from Start, when a GameObject named EFMatRouter exists, or from BeginTask. Both paths go
 * through BeginEFMatTask, which stores the stage info and context, builds the controller through
 * the virtual CreateController, begins it with ControllerDone as the callback, then offers the
 * quit panel. FinishTask lets the controller's router take over if the controller says so;
 * otherwise BatteryManager aborts or advances, depending on whether quitting was confirmed.
 */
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

public class EFMatTaskModePanel : ModePanel
{
    #region object state

    public bool useEngine;

    [SerializeField]
    protected QuitPanelViewElements quitPanelViewElements;
    protected QuitPanel _quitPanel;

    protected bool _isAborting;

    /// <summary>
    /// Stored before CreateController runs, so subclasses can read them when building their config.
    /// </summary>
    protected GeneralBatteryStageInfo baseStageInfo; 
    protected GlobalRuntimeContext scriptContext;

    protected EFMatLoggingMeta _loggingMeta;

    protected EFMatGeneralTaskController _controller;

    protected bool _partHasBegun;

    /// <summary>
    /// Set in Start. It is null when no EFMatRouter is found, and then nothing begins until
    /// BeginTask is called.
    /// </summary>
    public EFMatRouter Router { get; protected set; }

    #endregion

    #region Start
    void Start()
    {
        Router = FindRouter();
        if(Router != null)
        {
            BeginRouted();
        }
    }
    
    protected virtual void BeginRouted()
    {
        CreateAStageInfo();
        var CreatedStageInfo = CreateAStageInfo();
        BeginEFMatTask(CreatedStageInfo, null);
    }

    /// <summary>
    /// The base returns null; subclasses override this to supply the stage info for routed starts.
    /// </summary>
    protected virtual GeneralBatteryStageInfo CreateAStageInfo()
    {
        return null;
    }
    #endregion
    

    protected void BeginEFMatTask(GeneralBatteryStageInfo baseStageInfo, GlobalRuntimeContext scriptContext)
    {
        this.baseStageInfo = baseStageInfo;
        this.scriptContext = scriptContext;

        _controller = CreateController();
        BeginController();

        ShowQuitPanel();        // last because shownQuitPanel is potentially a long-lasting coroutine        
    }

    protected virtual void BeginController()
    {
        _controller.Begin(ControllerDone, null);
    }

    /// <summary>
    /// Subclasses override this to supply the controller; BeginController calls Begin on whatever
    /// it returns.
    /// </summary>
    protected virtual EFMatGeneralTaskController CreateController()
    {
        return null;
    }

    protected virtual EFMatRouter FindRouter()
    {
        GameObject foundRouter = GameObject.Find("EFMatRouter");

        if(foundRouter == null)
        {
            return null;
        }

        // Returns null when the object exists but carries no EFMatRouter component.
        return foundRouter.GetComponent<EFMatRouter>();
    }
    #region Begin

    public void BeginTask(GeneralBatteryStageInfo baseStageInfo, GlobalRuntimeContext scriptContext)
    {
        BeginEFMatTask(baseStageInfo, scriptContext);
        ShowQuitPanel();        // last because shownQuitPanel is potentially a long-lasting coroutine        
    }

    #endregion




    #region Controller Done

    protected virtual void ControllerDone(TaskPattern.ITaskController controller)
    {
        FinishTask();
    }

    #endregion




    #region Quitting

    protected virtual void ShowQuitPanel()
    {
        var canQuit = CanQuit();
        if (!canQuit)
        {
            return;
        }
        
        if (_quitPanel == null)
        {
            _quitPanel = new QuitPanel();
        }
        // OnConfirmedQuit runs only once the user confirms, and it marks the run as aborting
        // before finishing.
        _quitPanel.Present(canQuit, quitPanelViewElements, OnConfirmedQuit);
    }

    protected virtual void OnConfirmedQuit()
    {
        _isAborting = true;
        FinishTask();
    }

    protected virtual bool IsStudyMode()
    {
        return PlayerData.GlobalData.IsLocked;
    }
    protected virtual bool CanQuit()
    {
        // Quitting is offered only when the player data is not locked.
        if(PlayerData.GlobalData.IsLocked || IsStudyMode()) 
        {
            return false;
        }

        return true;
    }
    #endregion




    #region Finishing

    protected virtual void FinishTask()
    {
        // Checked first: when the router handles completion, it receives the abort flag and
        // BatteryManager is left alone.
        if(_controller.RouterHandlesTaskDone())
        {
            _controller.RoutedTaskDone(_isAborting);
            return;
        }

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

    public override void FocusAcquired(){}
    public override void FocusLost(){}

    #endregion
}   
