using UnityEngine;
using TaskPattern;

namespace EFMatPasat {
    public class EFMatPasatMockTrialActivityProivder : EFMat.MockTrialActivityProvider {
        protected override void CreateActivity() {
            if (Activity == null) {
                Activity = new EFMatPasatMockTrialTutorialActivity();
            }
        }
    }
}
