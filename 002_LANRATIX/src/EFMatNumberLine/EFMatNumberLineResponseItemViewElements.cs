/*
 * Scene references for a response item, a container transform and a button, assigned in the Unity
 * inspector.
 */
using UnityEngine;
using UnityEngine.UI;
using TaskPattern;


namespace EFMatNumberLine {
	public class EFMatNumberLineResponseItemViewElements : MonoBehaviour, ITaskViewElements {
		public Transform container;
		public Button button;
	}
}
