/*
 * Scene references for the progress bar: the container it activates and the slider it drives.
 */
using UnityEngine;
using TaskPattern;
using UnityEngine.UI;

namespace EFMatComparison
{
    public class EFMatComparisonProgressBarViewElements : MonoBehaviour, ITaskViewElements
    {
        public Transform container;
        public Slider slider;
    }
}
