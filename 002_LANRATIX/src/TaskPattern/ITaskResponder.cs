/*
 * Contract for the part that collects a response through a task view. Configure and SetTaskView
 * return the responder for chaining. Begin takes an optional callback that receives the responder
 * and its output, and End stops it.
 */
using System;

namespace TaskPattern
{
    public interface ITaskResponder
    {
        ITaskResponderConfig Config { get; set; }
        ITaskView TaskView { get; set; }

        ITaskResponder Configure(ITaskResponderConfig config);

        void Begin(Action<ITaskResponder, ITaskResponderOutput> responderDone = null);

        void End();

        ITaskResponder SetTaskView(ITaskView taskView);
    }
}
