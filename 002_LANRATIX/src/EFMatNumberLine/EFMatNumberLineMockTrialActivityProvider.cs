/*
 * Supplies the number-line mock trial tutorial activity, creating it on the first request and
 * reusing it afterwards.
 */
using UnityEngine;
using EFMat;
using TaskPattern;

namespace EFMatNumberLine {
	public class EFMatNumberLineMockTrialActivityProvider : MockTrialActivityProvider {

		protected override void CreateActivity() {
			if(Activity == null) Activity = new EFMatNumberLineMockTrialTutorialActivity();
		}
	}
}
