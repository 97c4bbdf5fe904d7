/*
 * Supplies the fluency mock-trial view, logging each CreateView call and building the view only
 * when none exists yet.
 */
using EFMat;
using UnityEngine;

namespace EFMatFluency
{
    public class EFMatFluencyMockTrialProvider : MockTrialProvider
    {
        protected override void CreateView()
        {
            Debug.Log("[EFMatFluencyMockTrialProvider] CreateView\n");
            if (View == null)
            {
                View = new EFMatFluencyMockTrialView();
            }
        }
    }
}
