/*
 * Logs each call and creates the cancellation mock trial view only when no view exists yet.
 */
using EFMat;
using TaskPattern;
using UnityEngine;

namespace EFMatCancellation
{
    public class EFMatCancellationMockTrialProvider : MockTrialProvider
    {

        protected override void CreateView()
        {
            Debug.Log("[EFMatCancellationMockTrialProvider] CreateView\n");
            if (View == null)
            {
                View = new EFMatCancellationMockTrialView();
            }
        }
    }
}
