/*
 * Adds stimulus and response element groups to the shared mock trial elements; the response
 * buttons feed EFMatPasatMockTrialView.
 */
using UnityEngine;
using TaskPattern;

namespace EFMatPasat {
    public class EFMatPasatMockTrialViewElements : EFMat.EFMatMockTrialViewElements {
        public EFMatPasatStimulusViewElements stimulusViewElements;
        public EFMatPasatResponseViewElements responseViewElements;
    }
}
