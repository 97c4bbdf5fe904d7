/*
 * Extends the mock trial view elements with the stimulus elements for both sides.
 */
using EFMat;
using UnityEngine;
using UnityEngine.UI;

namespace EFMatMagnitude {
	public class EFMatMagnitudeMockTrialViewElements : EFMatMockTrialViewElements {
		public EFMatMagnitudeStimulusViewElements	stimulusViewElements;
	}
}
