/*
 * Scene references for the stimulus: container, image and the TMP label holding typeIndicator.
 */
using UnityEngine;
using UnityEngine.UI;
using TaskPattern;
using TMPro;

namespace EFMatRuleSwitch {
    public class EFMatRuleSwitchStimulusItemViewElements : MonoBehaviour, ITaskViewElements {
		public Transform container;
        public Image image;
        public TMP_Text label;
    }
}
