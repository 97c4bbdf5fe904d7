/*
 * Scene-assigned references for the hub picker: a root container and the elements for each task
 * island.
 */
using System.Collections.Generic;
using UnityEngine;
using TaskPattern;

namespace EFMat {
	public class EFMatHubPickerViewElements : MonoBehaviour, ITaskViewElements {
		public Transform container;
		/// <summary>
		/// Each entry produces one island view, in this order.
		/// </summary>
		public List<EFMatTaskIslandViewElements> islandsViewElements;
	}
}
