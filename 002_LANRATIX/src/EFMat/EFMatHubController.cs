/*
 * Runs a hub screen that presents a view, lists tasks through a picker, and hands the chosen task
 * ID to a router. DoBegin presents the view and then starts the picker. When the picker reports a
 * selection, the controller slides the picker out, hides the quit button and navigates. When the
 * router reports the task done, it slides the picker back in and shows quit again. Controller,
 * picker and view all take their view elements from the one EFMatHubControllerConfig, so that
 * config has to be in place before begin.
 */
using UnityEngine;

using TaskPattern;


using TargetMatch;
using Isolation;
using SoundCatch;

using RALNOFEN.Utility;
using DG.Tweening;
using RALNOFEN.Progress;
using Newtonsoft.Json;

using RALNOFEN.GlobalStateMachine;
using RALNOFEN.Logging;
using RALNOFEN.Audio;
using SwipingCards;
using RALNOFEN.Settings;
using RALNOFEN.Systems;

namespace EFMat
{
    public class EFMatHubController : EFMatGeneralTaskController, IEFMatHubPickerDelegate, IEFMatRouterDelegate
    {

      
        #region Private Functions
        protected override void PrepareBegin()
        {
            base.PrepareBegin();
            // Registering as the router's delegate here, in PrepareBegin and so before DoBegin, is
            // what lets the router call RouterTaskDone on this controller.
            if (Router != null)
            {
                Router.routerDelegate = this;
            }
        }

        protected override bool DoBegin()
        {
            Debug.Log("[EFMatHubController] DoBegin\n");
            // Present runs before StartPicker because SelectedTaskID and RouterTaskDone later call
            // _presenter.ShowQuit, which needs the view that Present creates.
            Present();
            StartPicker();
            return false;
        }

        #endregion
        
        #region Presentation

        private EFMatHubControllerViewPresenter _presenter;

        void Present()
        {
            // The presenter and its view config are created once and reused, but Elements is
            // reassigned on every call so the current config's elements are always used.
            if (_presenter == null) { _presenter = new EFMatHubControllerViewPresenter(); }
            _presenter.Elements = _config.viewElements;
            if (_presenter.Config == null) { _presenter.Config = new EFMatHubControllerViewConfig(); }
            _presenter.Present();
        }

        #endregion

        #region Picker

        EFMatHubPicker _picker;
        void StartPicker()
        {
            // A new picker is built on every call, with this controller as its delegate and only
            // the picker's share of the hub's view elements.
            _picker = new EFMatHubPicker() { pickerDelegate = this };
            _picker.Configure(new EFMatHubPickerConfig() { viewElements = _config.viewElements.pickerViewElements});
            _picker.Begin();            
        }

        private void TransInPicker()
        {
            _picker.TransIn();
        }

        private void TransOutPicker()
        {
            _picker.TransOut();
        }

        /// <summary>
        /// The picker calls this with the chosen ID. The steps run in order: the picker goes out,
        /// the quit button is hidden, and then the router navigates.
        /// </summary>
        public void SelectedTaskID(string taskID)
        {
            TransOutPicker();
            _presenter.ShowQuit(false);
            NavigateToTaskWithID(taskID);
        }

        void NavigateToTaskWithID(string taskID)
        {
            Router.NavigateTo(taskID);
        }
        
        #endregion
        
        #region PICT Tasks

        protected EFMatHubControllerConfig _config
        {
            get
            {
                // The as-cast yields null when Config is not an EFMatHubControllerConfig, and
                // Present and StartPicker would then fail when reading viewElements.
                return Config as EFMatHubControllerConfig;
            }
        }

     

        protected PreTaskController PreTask
        {
            get; set;
        }

        

   
       
        #endregion
        
        #region Router
        
        /// <summary>
        /// This router callback undoes what SelectedTaskID did: the picker transitions back in and
        /// the quit button returns.
        /// </summary>
        public void RouterTaskDone(string taskID)
        {
            Debug.Log("[EFMatHubController] RouterTaskDone - taskID: " + taskID + "\n");
            TransInPicker();
            _presenter.ShowQuit(true);
        }

        #endregion
       
    }

    public class EFMatHubControllerConfig : ITaskControllerConfig
    {
        public EFMatHubControllerViewElements viewElements;
        public EFMatHubTaskConfig taskConfig;

    }

    public class EFMatHubControllerView : GeneralTaskView
    {
        /// <summary>
        /// After the base presentation, this turns on the hub container, the props container and
        /// its ufo, and passes the base result through unchanged.
        /// </summary>
        protected override bool DoPresent()
        {
            var result = base.DoPresent();
            _elements.container.gameObject.SetActive(true);
            _elements.propsViewElements.container.gameObject.SetActive(true);
            _elements.propsViewElements.ufo.gameObject.SetActive(true);

            return result;
        }

        public void ShowQuit(bool show)
        {
            _elements.PARTQuitButton.gameObject.SetActive(show);
        }

        #region Subscoped

        private EFMatHubControllerViewElements _elements
        {
            get
            {
                return Elements as EFMatHubControllerViewElements;
            }
        }

        private EFMatHubControllerViewConfig _config
        {
            get
            {
                return Config as EFMatHubControllerViewConfig;
            }
        }

        #endregion
    }

    public class EFMatHubControllerViewConfig : ITaskViewConfig
    {

    }

    public class EFMatHubControllerViewElements : MonoBehaviour, ITaskViewElements
    {
        public Transform container;
        public EFMatPropsViewElements propsViewElements;
        public EFMatHubPickerViewElements pickerViewElements;
        public Transform PARTQuitButton;
    }
    
    public class EFMatHubControllerViewPresenter
    {
        #region Configuration
        public EFMatHubControllerViewElements Elements;
        public EFMatHubControllerViewConfig Config;

        #endregion

        #region Presentation

        private EFMatHubControllerView _view;
        /// <summary>
        /// The view is created on the first call only, and elements and config are pushed to it
        /// each time before presenting.
        /// </summary>
        public void Present()
        {
            if (_view == null)
            {
                _view = new EFMatHubControllerView();
            }
            _view.SetElements(Elements);
            _view.SetConfig(Config);
            _view.Present(null);
        }

        public void Dismiss()
        {
        }
        /// <summary>
        /// Present must have run at least once first, because before that _view is null.
        /// </summary>
        public void ShowQuit (bool show)
        {
            _view.ShowQuit(show);
        }
        #endregion
    }


}
