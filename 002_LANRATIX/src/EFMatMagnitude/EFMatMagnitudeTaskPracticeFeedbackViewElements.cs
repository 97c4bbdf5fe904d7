/*
 * Practice feedback references: the container, the correct and incorrect sprites, and the image
 * that shows one of them.
 */
using UnityEngine;
using UnityEngine.UI;
using TaskPattern;

namespace EFMatMagnitude
{
    public class EFMatMagnitudeTaskPracticeFeedbackViewElements : MonoBehaviour, ITaskViewElements
    {
        public Transform container;
        public Sprite imageCorrect;
        public Sprite imageIncorrect;
        public Image imageFeedback;
    }
}
