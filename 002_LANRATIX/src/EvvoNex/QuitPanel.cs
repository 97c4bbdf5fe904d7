/*
 * Derives from EFMat.QuitPanel under this namespace and adds nothing.
 */
namespace EvvoNex
{
    public class QuitPanel : EFMat.QuitPanel
    {
    }
}
