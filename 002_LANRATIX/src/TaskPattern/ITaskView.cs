/*
 * Contract for a view: set its elements, config and event handler, then Present and Dismiss with
 * optional completion callbacks. DidPresent is a hook for after presenting.
 */
using System;

namespace TaskPattern
{
    public interface ITaskView
    {
        void SetElements(ITaskViewElements elements);

        void SetConfig(ITaskViewConfig config);

        void Configure(ITaskViewConfig config);

        void SetEventHandler(Action<ITaskView> eventHandler);

        void Present(Action<ITaskView> presentDone = null);

        void Dismiss(Action<ITaskView> dismissDone = null);

        void DidPresent();
    }
}
