/*
 * Responder that times one response from its task view. Begin records the start time, hooks the
 * view's event handler and presents the view. Once presentation finishes, it can start a timeout
 * through the view's coroutine support. Either a view event or the timeout ends the response: the
 * timer is cancelled, a selected integer is read from the view, the elapsed time is measured, and
 * a GeneralTaskResponderOutput goes to the done callback.
 */
using System;
using UnityEngine;

namespace TaskPattern
{
    
    public class GeneralTaskResponder : ITaskResponder, ISelectedIntResponseValueSource
    {
        // ---  Properties  ---

        protected float _startTime;
        protected float _elapsedTime;
        /// <summary>
        /// Holds -1 when the sending view supplies no selected int; the response reads it through
        /// SelectedIntValue.
        /// </summary>
        protected int _selectedIntValue;
        /// <summary>
        /// Reset on each Begin and set only by HandleTimeout, letting subclasses tell a timeout
        /// from a real response.
        /// </summary>
        protected bool _noResponseTimeout;
        
        // ---  ITaskResponder  ---
        // (ITaskInstance) ---  Config  ---
        public ITaskResponderConfig Config { get; set; }
        public ITaskView TaskView { get; set; }
        protected Action<ITaskResponder, ITaskResponderOutput> ResponderDoneAction { get; private set; }
        
        public virtual ITaskResponder Configure(ITaskResponderConfig config)
        {
            Config = config;
            return this;
        }


        // ---  Begin/End API  ---


        // Responders (Should) manage view(s)
        public void Begin(System.Action<ITaskResponder, ITaskResponderOutput> responderDone = null)
        {
            Debug.Log($"[*] [GeneralTaskResponder] Begin - TaskView: {TaskView}\n");
            ResponderDoneAction = responderDone;
            _noResponseTimeout = false;
            // The start time is taken before presenting, so the elapsed time includes the view's
            // presentation.
            SetStartTime();
            // With no task view neither call runs and PresentDone never fires, so no timeout
            // starts and no completion arrives.
            TaskView?.SetEventHandler(OnTaskViewEvent);
            TaskView?.Present(PresentDone);
        }
   
        private void PresentDone(ITaskView view)
        {
            Debug.Log($"[*] [GeneralTaskResponder] PresentDone\n");
            FinishBegin();
        }

        private void FinishBegin()
        {
            Debug.Log($"[*] [GeneralTaskResponder] FinishBegin\n");
            // Timeout is off by default; a subclass enables it by overriding CanTimeout, and
            // TimeoutDurationInSeconds sets the length (1 second by default).
            if (CanTimeout()) StartTimoutTimer();
            DoFinishBegin();
        }
        
        protected virtual void DoFinishBegin()
        {
            TaskView?.DidPresent();
        }
        
        public void End()
        {
            CancelTimoutTimer();
            TaskView?.Dismiss(null);
        }
        
        // ---  Time Management  ---
        protected virtual void SetStartTime()
        {
            // Time.timeSinceLevelLoad counts seconds since the current scene loaded, so start
            // times restart from zero after a scene load.
            _startTime = Time.timeSinceLevelLoad;
        }

        protected virtual void SetElapsedTime() 
        {
            // Example: a start at 12.0 s and an event at 13.5 s give an elapsed time of 1.5.
            _elapsedTime = Time.timeSinceLevelLoad - _startTime; // in seconds
        }

        // Override in subclasses
        protected virtual bool CanTimeout()
        {
            return false;
        }

        protected virtual float TimeoutDurationInSeconds()
        {
            return 1f;
        }

        // ---  Timer Logic  ---

        private void StartTimoutTimer()
        {
            var viewWithCouroutines = ViewWithCouroutines();
            // Timeouts need a view implementing ITaskViewWithCouroutines; otherwise no timer runs
            // and only a view event can end the response.
            if (viewWithCouroutines == null) return;
            // Coroutines already running on the view are cancelled before the new delay is
            // scheduled.
            CancelTimoutTimer();
            viewWithCouroutines.RunAfterDelay(TimeoutDurationInSeconds(), HandleTimeout);
        }

        private void CancelTimoutTimer()
        {
            var viewWithCouroutines = ViewWithCouroutines();
            if (viewWithCouroutines == null) return;
            viewWithCouroutines.CancelCoroutines();
        }

        private void HandleTimeout()
        {
            // Set before OnTimeout and ResponderDone so both can see that no response was given.
            _noResponseTimeout = true;
            OnTimeout();
            ResponderDone(TaskView);
        }

        // Override is Subclasses
        protected virtual void OnTimeout()
        {
            
        }
        
        
        //  ---  Helpers  ---
        
        protected ITaskViewWithCouroutines ViewWithCouroutines()
        {
            if (TaskView == null) return null;
            if (!(TaskView is ITaskViewWithCouroutines)) return null;
            return TaskView as ITaskViewWithCouroutines;
        }
        
        private void OnTaskViewEvent(ITaskView sender)
        {
            ResponderDone(sender);
        }

        private void ResponderDone(ITaskView sender)
        {
            // The timer is cancelled first so a pending timeout cannot complete the response again
            // after a view event.
            CancelTimoutTimer();
            CollectResponderValues(sender);
            // Elapsed time is measured after the values are collected and before the output that
            // carries it is built.
            SetElapsedTime();
            ITaskResponderOutput output = ConstructOutput(sender);
            ResponderDoneAction?.Invoke(this, output);
        }

        protected virtual void CollectResponderValues(ITaskView sender)
        {
            ISelectedIntResponseValueSource responderIntValueSource = sender as ISelectedIntResponseValueSource;
            // -1 marks a sender that is not an ISelectedIntResponseValueSource.
            _selectedIntValue = (responderIntValueSource != null) ? responderIntValueSource.SelectedIntValue() : -1;
        }

        protected virtual ITaskResponderOutput ConstructOutput(ITaskView sender)
        {
            return new GeneralTaskResponderOutput()
            {
                startTime = _startTime,
                elapsedTime = _elapsedTime
            };
        }

        public int SelectedIntValue()
        {
            return _selectedIntValue;
        }
        
        public ITaskResponder SetTaskView(ITaskView taskView)
        {
            TaskView = taskView;
            return this;
        }
    }
}
