/*
 * Supplies the Stroop tutorial activity to the mock-trial flow, creating it only if none exists
 * yet.
 */
using RALNOFEN.Audio;
using EFMat;
using TaskPattern;

namespace EFMatStroop
{
    public class EFMatStroopMockTrialActivityProvider : MockTrialActivityProvider
    {
        protected override void CreateActivity()
        {
            if (Activity == null)
            {
                Activity = new EFMatStroopMockTrialTutorialActivity();
            }
        }
    }
}
