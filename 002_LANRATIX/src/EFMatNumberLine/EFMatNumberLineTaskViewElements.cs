/*
 * Scene references for the task view: its root container plus the element sets for the stimulus
 * view, response view and progress bar.
 */
using UnityEngine;
using TaskPattern;

namespace EFMatNumberLine
{
    public class EFMatNumberLineTaskViewElements : MonoBehaviour, TaskPattern.ITaskViewElements
    {
        public Transform container;
        public EFMatNumberLineStimulusViewElements stimulusViewElements;
        public EFMatNumberLineResponseViewElements responseViewElements;
        public EFMatNumberLineProgressBarViewElements progressBarElements;
    }
}
