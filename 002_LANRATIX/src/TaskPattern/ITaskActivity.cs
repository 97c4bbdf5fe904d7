/*
 * Activity owning a settable view, with Configure, a Begin taking a completion callback, and End.
 */
using System;
using UnityEngine;

namespace TaskPattern
{
    public interface ITaskActivity
    {
        ITaskView View { get; set; }

        void Configure(ITaskActivityConfig config);

        void Begin(Action<ITaskActivity> activityDone);

        void End();
    }
}
