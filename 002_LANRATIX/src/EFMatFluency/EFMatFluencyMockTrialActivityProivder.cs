using EFMat;
using UnityEngine;

namespace EFMatFluency
{
    public class EFMatFluencyMockTrialActivityProivder : MockTrialActivityProvider 
    {
        protected override void CreateActivity()
        {
            if (Activity == null)
            {
                MockTrialActivity activity = new EFMatFluencyMockTrialTutorialActivity();
                Activity = activity;
            }
        }
    }
}
