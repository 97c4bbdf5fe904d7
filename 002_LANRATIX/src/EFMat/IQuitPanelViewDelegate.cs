/*
 * One callback raised with no arguments when the user clicks quit.
 */
namespace EFMat
{
    public interface IQuitPanelViewDelegate
    {
        void UserClickedQuit();
    }
}
