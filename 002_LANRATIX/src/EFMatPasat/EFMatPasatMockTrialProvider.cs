/*
 * Supplies the summing task's mock trial view, logging each CreateView call and creating the view
 * only once.
 */
using UnityEngine;
using EFMat;

namespace EFMatPasat {
    public class EFMatPasatMockTrialProvider : EFMat.MockTrialProvider
 {
        protected override void CreateView() {
            Debug.Log("[EFMatPasatMockTrialProvider] CreateView\n");
            if (View == null) {
                View = new EFMatPasatMockTrialView();
            }
        }
    }
}
