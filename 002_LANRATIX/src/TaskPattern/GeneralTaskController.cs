/*
 * Base task controller that runs a fixed lifecycle around overridable hooks. Begin stores two
 * completion callbacks, then calls BuildTasks, PrepareBegin and DoBegin in that order; Cancel and
 * End call DoCancel and DoEnd. A hook that returns false makes the base class fire the matching
 * completion at once. Returning true leaves the subclass to call BeginDone or ControllerDone
 * itself later.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace TaskPattern
{
    public class GeneralTaskController: ITaskController
    {
        /// <summary>
        /// Set by Begin and cleared when fired, so each completion runs at most once per Begin.
        /// </summary>
        protected Action<ITaskController> _controllerDone;
        protected Action<ITaskController> _beginDone;
        
        // Mark: ITaskController
        // ---  Properties  ---
        public ITaskControllerConfig Config { get; protected set; }

        // ---  Config  --- 
        public virtual ITaskController Configure(ITaskControllerConfig controllerConfig)
        {
            Config = controllerConfig;
            return this;
        }

        // ---  Build Tasks  --- 
        protected virtual void BuildTasks()
        {}

        // ---  Begin  --- 
        public void Begin(System.Action<ITaskController> controllerDone, System.Action<ITaskController> beginDone = null)
        {
            _controllerDone = controllerDone;
            _beginDone = beginDone;

            BuildTasks();

            PrepareBegin();
            bool useSubclassBeginDone = DoBegin();
            if (!useSubclassBeginDone) BeginDone();
        }

        protected virtual void PrepareBegin()
        {}

        protected virtual bool DoBegin()
        {
            return false;
        }

        protected void BeginDone()
        {
            // Cleared before invoking, so a second BeginDone is a no-op, and a Begin started from
            // inside the callback keeps its new callback.
            Action<ITaskController> completion = _beginDone;
            _beginDone = null;
            completion?.Invoke(this);
        }

        protected virtual void TaskDone(ITask task)
        {}
        
        // ---  Cancel  --- 
        public void Cancel()
        {
            bool useSubclassControllerDone = DoCancel();
            if (!useSubclassControllerDone) ControllerDone();
        }
        
        protected virtual bool DoCancel()
        {
            return false;
        }

        // ---  End  --- 
        public void End()
        {
            bool useSubclassControllerDone = DoEnd();
            if (!useSubclassControllerDone) ControllerDone();
        }
        
        protected virtual bool DoEnd()
        {
            return false;
        }

        protected void ControllerDone()
        {
            Action<ITaskController> completion = _controllerDone;
            _controllerDone = null;
            completion?.Invoke(this);
        }
    }
}
