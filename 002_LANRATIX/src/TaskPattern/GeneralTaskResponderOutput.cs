/*
 * Start time and elapsed seconds measured for one responder run.
 */
using UnityEngine;

namespace TaskPattern
{
    public class GeneralTaskResponderOutput : ITaskResponderOutput
    {
        public float startTime;
        public float elapsedTime;
    }
}
