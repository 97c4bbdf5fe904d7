using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using RALNOFEN.Mono;
using TMPro;
using TaskPattern;

namespace EFMatCancellation {
	/// <summary>
	/// stims is a fixed pool; slots beyond the current row's item count are deactivated.
	/// </summary>
	public class EFMatCancellationStimulusViewElements : MonoBehaviour, ITaskViewElements
	{
		public Transform container; // maybe not necessary but hoppefully makes things easier

		public SimpleLayout layout;
		public List<EFMatCancellationStimulusItemViewElements> stims;
	}
}
