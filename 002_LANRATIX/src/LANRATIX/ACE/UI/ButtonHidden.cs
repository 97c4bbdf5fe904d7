/*
 * Declares a callback receiving the IBasicButton that was hidden.
 */
namespace LANRATIX.ACE.UI
{
    public delegate void ButtonHidden(IBasicButton basicButton);
}
