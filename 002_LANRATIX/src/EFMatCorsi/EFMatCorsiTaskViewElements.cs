/*
 * Scene component grouping the task container with the stimulus and response view element
 * references for the Corsi task.
 */
using TaskPattern;
using UnityEngine;

namespace EFMatCorsi
{
    public class EFMatCorsiTaskViewElements : MonoBehaviour, ITaskViewElements
    {
        public Transform container;
        public EFMatCorsiStimulusViewElements stimulusViewElements;
        public EFMatCorsiResponseViewElements responseViewElements;
    }
}
