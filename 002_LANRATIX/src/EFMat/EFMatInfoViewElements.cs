/*
 * Holds scene references for the info view: the content transform it toggles, three text fields it
 * fills, the continue button and the nested aux elements.
 */
using UnityEngine;
using UnityEngine.UI;

using TMPro; 

namespace EFMat {
/*
	EFMatInfoViewElements holds references to view elements that are scene-dependent.
 */
	public class EFMatInfoViewElements : MonoBehaviour, TaskPattern.ITaskViewElements {
		public Transform container;
		public Transform content;
	
		public TMP_Text title;
		public TMP_Text body;
		public TMP_Text tip;

		public Button continueButton;
		public TMP_Text continueButtonLabel;

		public EFMatInfoAuxViewElements auxViewElements;
	}
}
