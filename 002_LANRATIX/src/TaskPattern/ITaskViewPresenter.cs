/*
 * Presents its task view; Present returns a bool and takes an optional completion callback.
 */
using System;

namespace TaskPattern
{
    public interface ITaskViewPresenter
    {
        ITaskView TaskView { get; set; }

        void Configure(ITaskViewPresenterConfig config);

        bool Present(Action<ITaskViewPresenter> presentDone = null);
    }
}
