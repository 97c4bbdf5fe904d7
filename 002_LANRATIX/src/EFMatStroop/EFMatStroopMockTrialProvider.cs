/*
 * Supplies the Stroop mock-trial view, logging each request and creating the view only if none
 * exists yet.
 */
using EFMat;
using TaskPattern;
using UnityEngine;

namespace EFMatStroop
{
    public class EFMatStroopMockTrialProvider : MockTrialProvider
    {
        protected override void CreateView()
        {
            Debug.Log("[EFMatStroopMockTrialProvider] CreateView\n");

            if (View == null)
            {
                View = new EFMatStroopMockTrialView();
            }
        }
    }
}
