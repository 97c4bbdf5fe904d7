/*
 * Configure returns the controller for chaining; Begin takes two callbacks, controllerDone and
 * beginDone.
 */
using System;
using UnityEngine;

namespace TaskPattern
{
    public interface ITaskController
    {
        ITaskController Configure(ITaskControllerConfig controllerConfig);

        void Begin(Action<ITaskController> controllerDone, Action<ITaskController> beginDone);

        void Cancel();

        void End();
    }
}
