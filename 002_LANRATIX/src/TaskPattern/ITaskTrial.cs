/*
 * One trial: its stimulus and response parts, access to their views, Run, which reports output by
 * callback, and End.
 */
using System;

namespace TaskPattern
{
    public interface ITaskTrial
    {
        ITaskStimulus Stimulus { get; set; }
        ITaskResponse Response { get; set; }

        void Configure(ITaskTrialConfig config);

        ITaskView StimulusView();

        ITaskView ResponseView();

        void Run(Action<ITaskTrialOutput> trialDone);

        void End();
    }
}
