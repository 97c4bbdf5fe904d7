/*
 * Scene component holding the references for one response item: its container transform, its
 * button and a canvas group.
 */
using TaskPattern;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace EFMatFlanker
{
    public class EFMatFlankerResponseItemViewElements : MonoBehaviour, ITaskViewElements
    {
        public Transform container;
        public Button button;
        public CanvasGroup canvasGroup;
    }
}
