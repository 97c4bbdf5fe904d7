/*
 * Derives from EFMat.QuitPanelViewElements under this namespace, adding nothing to it.
 */
namespace EvvoNex
{
    public class QuitPanelViewElements : EFMat.QuitPanelViewElements
    {
    }
}
