/*
 * Scene references for one response item; its button reports taps and its container identifies
 * drag drop targets.
 */
using UnityEngine;
using TaskPattern;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace EFMatCorsiDistractor
{
    public class EFMatCorsiDistractorResponseItemViewElements : MonoBehaviour, ITaskViewElements
    {
        public Transform container;
        public CanvasGroup canvasGroup;
        public Image image;
        public Button button;
    }

}
