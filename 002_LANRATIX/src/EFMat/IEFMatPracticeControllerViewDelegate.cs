/*
 * Three callbacks, one each for continuing past practice, remedial or segue.
 */
namespace EFMat
{
    public interface IEFMatPracticeControllerViewDelegate
    {
        void ContinueFromPractice();

        void ContinueFromRemedial();

        void ContinueFromSegue();
    }
}
