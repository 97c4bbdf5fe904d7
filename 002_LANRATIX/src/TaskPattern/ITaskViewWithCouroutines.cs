/*
 * A view that can run a delayed action as a coroutine and cancel all of them.
 */
using System;
using UnityEngine;

namespace TaskPattern
{
    public interface ITaskViewWithCouroutines
    {
        Coroutine RunAfterDelay(float delay, Action action);

        void CancelCoroutines();
    }
}
