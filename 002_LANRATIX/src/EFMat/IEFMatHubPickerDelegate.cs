/*
 * One callback that receives the ID of the selected task.
 */
namespace EFMat
{
    public interface IEFMatHubPickerDelegate
    {
        void SelectedTaskID(string taskID);
    }
}
