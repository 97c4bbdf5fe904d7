/*
 * Scene-assigned parts of one hub island: its task ID, container, platform, tap button and text
 * label.
 */
using UnityEngine;
using UnityEngine.UI;
using TaskPattern;
using TMPro;

namespace EFMat {
	public class EFMatTaskIslandViewElements : MonoBehaviour, ITaskViewElements {
		public string taskID;
		public Transform container;
		public Transform platform;
		public Button button;
		public TMP_Text label;
	}
}
