/*
 * Supplies the magnitude task's mock trial activity, creating an
 * EFMatMagnitudeMockTrialTutorialActivity once and reusing it on later calls.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TaskPattern;
using ZENTANOR;
using EFMat;
using RALNOFEN.Scripting;
using RALNOFEN.Extensions;

namespace EFMatMagnitude {
	public class EFMatMagnitudeMockTrialActivityProvider : MockTrialActivityProvider {

		protected override void CreateActivity() {
			if (Activity == null) {
				Activity = new EFMatMagnitudeMockTrialTutorialActivity();
			}
		}
	}
}
