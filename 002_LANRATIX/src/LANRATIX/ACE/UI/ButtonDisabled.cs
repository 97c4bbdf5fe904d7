/*
 * Declares a callback receiving the IBasicButton that was disabled.
 */
namespace LANRATIX.ACE.UI
{
    public delegate void ButtonDisabled(IBasicButton basicButton);
}
