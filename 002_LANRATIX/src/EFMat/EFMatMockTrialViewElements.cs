/*
 * Scene references for the mock trial view; the view reads only content and continueButton.
 */
using UnityEngine;
using UnityEngine.UI;

namespace EFMat{
	public class EFMatMockTrialViewElements : MonoBehaviour, TaskPattern.ITaskViewElements {
		public Transform container;
		public Transform xform;
		public Transform content;
		public Button continueButton;
	}
}
