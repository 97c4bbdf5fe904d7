using UnityEngine;
using UnityEngine.UI;
using TaskPattern;

namespace EFMatCancellation
{
	/// <summary>
	/// Scene references for one tappable slot, indexed by its position in the row.
	/// </summary>
	public class EFMatCancellationResponseItemViewElements : MonoBehaviour, ITaskViewElements
	{
		public Transform container; // maybe not necessary but hoppefully makes things easier
		public Button button;
		public GameObject checkmark, cross;
		public Image feedback;
	}
}
