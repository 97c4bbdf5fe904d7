/*
 * Scene references for one response button: container, canvas group for dimming, image and
 * clickable button.
 */
using UnityEngine;
using UnityEngine.UI;
using TaskPattern;

namespace EFMatRuleSwitch {
    public class EFMatRuleSwitchResponseItemViewElements : MonoBehaviour, ITaskViewElements {
		public Transform container;
		public CanvasGroup canvasGroup;
        public Image image;
        public Button button;
    }
}
