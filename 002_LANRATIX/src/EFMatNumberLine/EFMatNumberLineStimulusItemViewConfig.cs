/*
 * Display data for the target number; when isWholeNumber is true, only numerator is shown, as the
 * whole number.
 */
using UnityEngine;
using UnityEngine.UI;
using TaskPattern;
using TMPro;

namespace EFMatNumberLine {
	public class EFMatNumberLineStimulusItemViewConfig : ITaskViewConfig {
		public bool isWholeNumber;
		public string numerator;
		public string denominator;
	}
}
