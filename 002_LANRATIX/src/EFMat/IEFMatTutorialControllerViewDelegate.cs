/*
 * One callback, StartTutorial, with no arguments or result.
 */
namespace EFMat
{
    public interface IEFMatTutorialControllerViewDelegate
    {
        void StartTutorial();
    }
}
