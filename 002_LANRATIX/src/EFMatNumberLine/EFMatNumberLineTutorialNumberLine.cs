/*
 * Holds the tutorial line's numbers as a list assigned in the inspector.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace EFMatNumberLine {
	public class EFMatNumberLineTutorialNumberLine : MonoBehaviour {
		public List<EFMatNumberLineTutorialNumber> numbers;
	}
}
