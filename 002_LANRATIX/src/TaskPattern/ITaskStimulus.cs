/*
 * A stimulus shown through its view presenter; Present reports completion by callback.
 */
using System;

namespace TaskPattern
{
    public interface ITaskStimulus
    {
        ITaskViewPresenter Presenter { get; set; }

        void Configure(ITaskStimulusConfig config);

        void Present(Action<ITaskStimulus> presentDone);
    }
}
