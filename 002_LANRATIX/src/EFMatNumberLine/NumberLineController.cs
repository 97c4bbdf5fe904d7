/*
 * Runs the Number Line engine as one step with a completion callback. Begin stores the callback
 * and starts the engine from the view elements. When the engine reports done, End invokes the
 * callback once and clears it, so a second End call does nothing.
 */
using Stimuli;
using UnityEngine;
using System;
using RALNOFEN.Scripting;
using SimpleFirebaseUnity.MiniJSON;
using Stacks;
using UnityEngine.SceneManagement;
using RALNOFEN.Audio;
using RALNOFEN.LogWriting;
using RALNOFEN.Periods;
using RALNOFEN.Studies;
using RALNOFEN.Studies.BeeSwarm;
using RALNOFEN.Studies.TargetSpace;
using RALNOFEN.Studies.Wordland;
using EFMatNumberLine;
using Patterns.Scene.Async;
using SimpleFirebaseUnity;

namespace EFMatNumberLine
{
    public class NumberLineController
    {
        private NumberLineControllerConfig _config;
        private Action _controllerDone;

        //Constructors
        public NumberLineController(NumberLineControllerConfig config)
        {
            _config = config;
        }

        public void Begin(Action controllerDone)
        {
            _controllerDone = controllerDone;
            _config.viewElements.tempTaskEngine.PARTStart(() => EngineDone());
        }

        private void EngineDone()
        {
            End();
        }

        public void End()
        {
            _controllerDone?.Invoke();
            _controllerDone = null;
        }
    }

    /// <summary>
    /// Inputs for the controller, including the view elements that hold the engine Begin starts.
    /// </summary>
    public class NumberLineControllerConfig
    {
        public NumberLineControllerViewElements viewElements;
        public NumberLineTaskStageInfo baseStageInfo;
        public GlobalRuntimeContext scriptContext;
        public bool studyMode;
    }
}
