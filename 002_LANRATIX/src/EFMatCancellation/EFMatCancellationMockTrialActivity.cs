/*
 * Builds the cancellation mock-trial activity view only once, attached to the mock trial view
 * returned by MockTrialView().
 */
using EFMat;
using TaskPattern;
using UnityEngine;

namespace EFMatCancellation
{
    public class EFMatCancellationMockTrialActivity : MockTrialActivity
    {
        protected override void CreateView()
        {
            if (View == null)
            {
                View = new EFMatCancellationMockTrialActivityView().SetMockTrialView(MockTrialView());
            }
        }
    }
}
