/*
 * Provides the task responder output through a single method call.
 */
using UnityEngine;

namespace TaskPattern
{
    public interface ITaskResponderOutputSource
    {
        ITaskResponderOutput ResponderOutput();
    }
}
