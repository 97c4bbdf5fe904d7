/*
 * Scene references for the progress bar: the container it toggles and the slider it fills.
 */
using UnityEngine;
using TaskPattern;
using UnityEngine.UI;

namespace EFMatNumberLine
{
    public class EFMatNumberLineProgressBarViewElements : MonoBehaviour, TaskPattern.ITaskViewElements
    {
        public Transform container;
        public Slider slider;
    }
}
