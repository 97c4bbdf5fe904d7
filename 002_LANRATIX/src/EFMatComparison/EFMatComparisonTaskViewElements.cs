/*
 * Scene references for the comparison task view: its container and the element sets for the
 * stimulus, response and progress bar views.
 */
using UnityEngine;
using TaskPattern;

namespace EFMatComparison
{
    public class EFMatComparisonTaskViewElements : MonoBehaviour, ITaskViewElements
    {
        public Transform container;

        public EFMatComparisonStimulusViewElements stimulusViewElements;
        public EFMatComparisonResponseViewElements responseViewElements;
        public EFMatComparisonProgressBarViewElements progressBarElements;
    }
}
