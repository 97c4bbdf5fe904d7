/*
 * Declares a callback that receives the GUIAcceptCancelComp being accepted.
 */
namespace LANRATIX.ACE.Games
{
    public delegate void AcceptEvent(GUIAcceptCancelComp component);
}
