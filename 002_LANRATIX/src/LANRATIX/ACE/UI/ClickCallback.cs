/*
 * Callback receiving an IBasicButton; IBasicButton uses it for press and release.
 */
namespace LANRATIX.ACE.UI
{
    public delegate void ClickCallback(IBasicButton basicButton);
}
