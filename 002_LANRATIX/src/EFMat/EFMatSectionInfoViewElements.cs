/*
 * Scene references for the section info view; the view uses container and button.
 */
using TaskPattern;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace EFMat{
	public class EFMatSectionInfoViewElements : MonoBehaviour, ITaskViewElements{
		public Transform container;
		public Button button;
		public TMP_Text buttonLabel;
		public TMP_Text message;
	}
}
