/*
 * Scene-assigned practice feedback elements: a timing config, a container and separate correct and
 * incorrect markers.
 */
using UnityEngine;
using TaskPattern;

namespace EFMat {
	public class EFMatPracticeFeedbackViewElements : MonoBehaviour, ITaskViewElements {
		public EFMatComparison.EFMatComparisonTimingConfig timingConfig;

		public Transform container;
		public Transform correct;
		public Transform incorrect;
	}
}
