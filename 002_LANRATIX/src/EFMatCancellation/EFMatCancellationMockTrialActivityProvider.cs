/*
 * Picks which activity to build from ActivityID: the id "mock" gets the plain mock-trial activity
 * and any other id gets the tutorial activity. In both branches an activity that already exists is
 * kept.
 */
using EFMat;
using TaskPattern;

namespace EFMatCancellation
{
    public class EFMatCancellationMockTrialActivityProvider : MockTrialActivityProvider
    {
        protected override void CreateActivity()
        {
            // Exact, case-sensitive match, so "Mock" or a null id falls to the tutorial branch.
            if (ActivityID == "mock")
            {
                if (Activity == null)
                {
                    Activity = new EFMatCancellationMockTrialActivity();
                }
            } else {
                if (Activity == null)
                {
                    Activity = new EFMatCancellationMockTrialTutorialActivity();
                }
            }
        }
    }
}
