/*
 * Holds the scene references a flanker mock trial needs: stimulus and response view elements, and
 * the stimulus set that supplies the images.
 */
using EFMat;
using UnityEngine;

namespace EFMatFlanker
{
    public class EFMatFlankerMockTrialViewElements : EFMatMockTrialViewElements {
        public EFMatFlankerStimulusViewElements stimulusViewElements;
        public EFMatFlankerResponseViewElements responseViewElements;
        public EFMatCongruencyStimulusSet stimulusSet;
    }
}
