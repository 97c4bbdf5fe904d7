/*
 * Supplies the magnitude task's mock trial view, logging each request and creating an
 * EFMatMagnitudeMockTrialView only when none exists yet.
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
	public class EFMatMagnitudeMockTrialProvider : MockTrialProvider {

        protected override void CreateView() {
			Debug.Log("[EFMatMagnitudeMockTrialProvider] CreateView\n");
			if (View == null) {
				View = new EFMatMagnitudeMockTrialView();
			}
		}
	}
}
