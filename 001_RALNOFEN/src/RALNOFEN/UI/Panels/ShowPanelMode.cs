namespace RALNOFEN.UI.Panels
{
    // How a window is brought on screen: pushed over the last one, popped back to it, or shown in place
    public enum ShowPanelMode
    {
        /// <summary>
        /// The members take the values 0 to 5 in the order listed.
        /// </summary>
        NORMAL,
        NORMAL_DONT_ANIMATE,
        INITIAL_STATE,
        PUSH_EFFECT,
        POP_EFFECT,
        REVERSE_POP_EFFECT,
    }
}
