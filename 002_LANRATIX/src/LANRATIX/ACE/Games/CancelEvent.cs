/*
 * Declares a callback that receives the GUIAcceptCancelComp being cancelled.
 */
namespace LANRATIX.ACE.Games
{
    public delegate void CancelEvent(GUIAcceptCancelComp component);
}
