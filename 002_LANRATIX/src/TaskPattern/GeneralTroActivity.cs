/*
 * Runs an intro or outro screen. Begin stores the done callback, lets subclasses create and set up
 * the view through hooks, routes the view's events to OnViewEvent and presents the view. By
 * default, any view event ends the activity: the view is dismissed and FinishEnd reports
 * completion through a callback that fires once. With no view, presenting completes with null and
 * ending finishes at once.
 */
using System;

namespace TaskPattern
{
    // An intro or outro ("tro") activity: presents its view and ends on the view's event
    public class GeneralTroActivity : ITaskActivity
    {
        private Action<ITaskActivity> _activityDone;

        public ITaskView View { get; set; }
        public ITaskActivityConfig Config { get; protected set; }

        public virtual void Configure(ITaskActivityConfig config)
        {
            Config = config;
        }

        // ---  Begin  ---

        public void Begin(Action<ITaskActivity> activityDone)
        {
            _activityDone = activityDone;
            // Hook order matters: the view is created before its config and elements are set, and
            // the event handler is attached before presenting.
            CreateView();
            SetViewConfig();
            SetViewElements();
            // The base CreateView leaves View untouched, so it may still be null here.
            View?.SetEventHandler(OnViewEvent);
            DoPresent();
        }

        protected virtual void CreateView()
        {
        }

        protected virtual void SetViewConfig()
        {
        }

        protected virtual void SetViewElements()
        {
        }

        protected virtual void DoPresent()
        {
            if (View == null)
            {
                PresentDone(null);
                return;
            }
            View.Present(PresentDone);
        }

        /// <summary>
        /// Empty by default, so the end of presenting does not end the activity; only a view event
        /// or End does.
        /// </summary>
        protected virtual void PresentDone(ITaskView sender)
        {
        }

        protected virtual void OnViewEvent(ITaskView sender)
        {
            // Overriding this without calling End keeps the activity running after view events.
            End();
        }

        // ---  End  ---

        public void End()
        {
            DoDismiss();
        }

        protected virtual void DoDismiss()
        {
            if (View == null)
            {
                FinishEnd();
                return;
            }
            // FinishEnd is reached only if the view invokes DismissDone.
            View.Dismiss(DismissDone);
        }

        protected virtual void DismissDone(ITaskView sender)
        {
            FinishEnd();
        }

        // Reports the end once, even when the view is dismissed twice
        protected void FinishEnd()
        {
            Action<ITaskActivity> activityDone = _activityDone;
            _activityDone = null;
            activityDone?.Invoke(this);
        }
    }
}
