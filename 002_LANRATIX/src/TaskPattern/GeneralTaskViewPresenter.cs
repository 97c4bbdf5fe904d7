/*
 * Presents and dismisses a task view and passes the view's completion on as the presenter's own.
 * The view comes from TaskViewSelector when one is set, otherwise from TaskView. Each presenter
 * callback is stored until the view reports back, then cleared.
 */
using System;
using UnityEngine;

namespace TaskPattern
{
    public class GeneralTaskViewPresenter: ITaskViewPresenter
    {
        protected System.Action<ITaskViewPresenter> _presentdone;
        protected System.Action<ITaskViewPresenter> _dismissDone;

        // ---  ITaskPresenter  ---


        // (ITaskInstance) ---  Config  ---

        public ITaskViewPresenterConfig Config {get; set;}
        public ITaskView TaskView {get; set;}
        public Func<ITaskView> TaskViewSelector {get; private set;}
        
        public virtual void Configure(ITaskViewPresenterConfig config)
        {
            Config = config;
        }

        // (ITaskViewPresenter) ---- Present --- 
        
        private ITaskView UseTaskView()
        {
            if (TaskViewSelector != null) return TaskViewSelector.Invoke();
            return TaskView;
        }
        
        public virtual bool Present(System.Action<ITaskViewPresenter> presentDone = null)
        {
            _presentdone = presentDone;
            // With no view the stored callback never fires; the false return is the same whether
            // or not presentation started.
            UseTaskView()?.Present(PresentTaskViewDone);
            return false;
        }

        protected virtual void PresentTaskViewDone(ITaskView affordance)
        {
            // Cleared after use so a repeated view completion does not call the presenter callback
            // again.
            _presentdone?.Invoke(this);
            _presentdone = null;
        }

        // (ITaskViewPresenter) ---- Dismiss --- 
        
        public virtual bool Dismiss(System.Action<ITaskViewPresenter> dismissDone = null)
        {
            _dismissDone = dismissDone;
            // Dismissal resolves the view the same way as Present, so a selector can pick a
            // different view for each call.
            UseTaskView()?.Dismiss(DismissTaskViewDone);
            return false;
        }

        protected virtual void DismissTaskViewDone(ITaskView affordance)
        {
            _dismissDone?.Invoke(this);
            _dismissDone = null;
        }
    }
}
