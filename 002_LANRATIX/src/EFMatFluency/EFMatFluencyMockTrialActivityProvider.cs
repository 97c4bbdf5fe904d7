/*
 * Supplies the fluency mock-trial tutorial activity, creating it on first request and reusing it
 * after that.
 */
using EFMat;
using UnityEngine;

namespace EFMatFluency
{
    public class EFMatFluencyMockTrialActivityProvider : MockTrialActivityProvider 
    {
        protected override void CreateActivity()
        {
            if (Activity == null)
            {
                Activity = new EFMatFluencyMockTrialTutorialActivity();
            }
        }
    }
}
