/*
 * Scene references for one answer button: the container the layout moves, the clickable button,
 * its number label, and the canvas group whose alpha shows the enabled state.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using TaskPattern;

namespace EFMatPasat
{
	public class EFMatPasatResponseItemViewElements : MonoBehaviour
    , ITaskViewElements
    {
        public Transform container;
        public Button button;
        public TMP_Text label;
        public CanvasGroup canvasGroup;
    }
}
