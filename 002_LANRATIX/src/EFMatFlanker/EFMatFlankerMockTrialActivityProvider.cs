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
            EFMatFlankerMockTrialTutorialActivity _mockTrialActivity = new();
            MockTrialActivity baseActivity = _mockTrialActivity;
            Activity = _mockTrialActivity;
        }
    }
}
