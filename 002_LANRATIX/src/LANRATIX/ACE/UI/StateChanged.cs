/*
 * Declares a callback receiving a button and whether it is now pressed.
 */
namespace LANRATIX.ACE.UI
{
    public delegate void StateChanged(IBasicButton basicButton, bool isPressed);
}
