/*
 * Scene references for the number line: the container, the bar whose MeshRenderer gives the line's
 * size, the dropped and correct markers, and the min and max labels.
 */
using UnityEngine;
using TMPro;
using TaskPattern;

namespace EFMatNumberLine {
	public class EFMatNumberLineViewElements : MonoBehaviour, ITaskViewElements {
		public Transform container;
		public GameObject bar;
		public Transform markerDrop;
		public Transform markerCorrect;

		public TMP_Text labelMin;
		public TMP_Text labelMax;
	}
}
