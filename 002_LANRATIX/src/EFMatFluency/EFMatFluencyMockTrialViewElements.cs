/*
 * Scene references for the fluency mock trial's stimulus and response areas, serialized for the
 * Unity inspector.
 */
using System;
using EFMat;
using UnityEngine.UI;

namespace EFMatFluency
{
    [Serializable]
    public class EFMatFluencyMockTrialViewElements : EFMatMockTrialViewElements
    {
        public EFMatFluencyStimulusViewElements stimulusViewElements;
        public EFMatFluencyResponseViewElements responseViewElements;
    }
}
