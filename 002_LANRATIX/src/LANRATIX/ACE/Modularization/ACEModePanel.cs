using RALNOFEN.UI.Panels;

namespace LANRATIX.ACE.Modularization
{
    /// <summary>
    /// The panel of an ACE game scene in the battery's window stack: MenuManager gives it the focus when the scene is shown
    /// and takes it away when the next one is; the game runs on its own, so the focus changes nothing.
    /// </summary>
    public class ACEModePanel : ModePanel
    {
        public override void FocusAcquired()
        {
        }

        public override void FocusLost()
        {
        }
    }
}
