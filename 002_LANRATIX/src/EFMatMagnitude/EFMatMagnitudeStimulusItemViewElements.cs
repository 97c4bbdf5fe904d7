/*
 * Scene references for a number item: container, background and outline images, outline colors for
 * normal and timeout feedback, the whole-number label, and the fraction fields.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using TaskPattern;

namespace EFMatMagnitude
{
    public class EFMatMagnitudeStimulusItemViewElements : MonoBehaviour, ITaskViewElements
    {
        public Transform container;
        public Image background;
        public Image outline;
        public Color outlineColor;
        public Color timeoutOutlineColor;
        public TMP_Text label;
        public EFMatMagnitudeStimulusFractionViewElements fractionViewElements;
    }
}
