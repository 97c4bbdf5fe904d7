/*
 * Creates the cancellation info view on the first call, and on every call hands it the current
 * info-view config and elements, so a repeated call refreshes an existing view.
 */
using EFMat;
using TaskPattern;

namespace EFMatCancellation
{
    public class EFMatCancellationMockTrialActivityView : MockTrialActivityView
    {
        protected override void CreateInfoView()
        {
            if (InfoView == null)
            {
                InfoView = new EFMatCancellationInfoView();
            }
            InfoView.SetConfig(_config.infoViewConfig);
            InfoView.SetElements(_elements.infoViewElements);
        }
    }
}
