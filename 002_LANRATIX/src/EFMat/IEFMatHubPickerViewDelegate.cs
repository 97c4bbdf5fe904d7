/*
 * One callback receiving the selected island view together with its task ID.
 */
namespace EFMat
{
    public interface IEFMatHubPickerViewDelegate
    {
        void SelectedIslandViewWithTaskID(EFMatTaskIslandView islandView, string taskID);
    }
}
