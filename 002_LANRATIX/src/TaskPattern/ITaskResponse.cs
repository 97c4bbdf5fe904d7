/*
 * A trial's response: it holds a config and a responder, Begin reports its output through
 * responseReady, and End stops it.
 */
using System;

namespace TaskPattern
{
    public interface ITaskResponse
    {
        ITaskResponseConfig Config { get; set; }
        ITaskResponder Responder { get; set; }

        void Configure(ITaskResponseConfig config);

        void Begin(Action<ITaskResponseOutput> responseReady);

        void End();
    }
}
