/*
 * Unity component whose container is shown and whose coroutines carry stimulus timers.
 */
using UnityEngine;
using TaskPattern;

namespace EFMatCongruency
{
public class EFMatCongruencyStimulusViewElements : MonoBehaviour, ITaskViewElements
{
    public Transform container;
}
}
