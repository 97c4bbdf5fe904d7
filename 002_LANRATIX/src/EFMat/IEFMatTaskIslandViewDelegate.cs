/*
 * One callback receiving the island view that was selected.
 */
namespace EFMat
{
    public interface IEFMatTaskIslandViewDelegate
    {
        void SelectedIslandView(EFMatTaskIslandView islandView);
    }
}
