/*
 * Scene-assigned elements for an auxiliary info view: a single container.
 */
using UnityEngine;
using TaskPattern;

namespace EFMat {
	public class EFMatInfoAuxViewElements : MonoBehaviour, ITaskViewElements {
		public Transform container;
	}
}
