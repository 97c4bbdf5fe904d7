/*
 * Holds the container the stimulus view activates; its MonoBehaviour runs the view's timers.
 */
using UnityEngine;
using TaskPattern;

namespace EFMatComparison
{
    public class EFMatComparisonStimulusViewElements : MonoBehaviour, ITaskViewElements
    {
        public Transform container;
    }
}
