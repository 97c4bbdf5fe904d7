/*
 * Creates the flanker mock-trial tutorial activity on first call and keeps that instance on later
 * calls.
 */
using EFMat;
using TaskPattern;
using UnityEngine;

namespace EFMatFlanker
{
    public class EFMatFlankerMockTrialActivityProvider : MockTrialActivityProvider
    {
        protected override void CreateActivity() {
            if (Activity != null) {
                return;
            }
            Activity = new EFMatFlankerMockTrialTutorialActivity();
        }
    }
}
