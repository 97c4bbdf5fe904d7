/*
 * Supplies the summing task's tutorial activity, creating it only the first time CreateActivity
 * runs.
 */
using UnityEngine;
using TaskPattern;

namespace EFMatPasat {
    public class EFMatPasatMockTrialActivityProvider : EFMat.MockTrialActivityProvider {
        protected override void CreateActivity() {
            if (Activity == null) {
                Activity = new EFMatPasatMockTrialTutorialActivity();
            }
        }
    }
}
