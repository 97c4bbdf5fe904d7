namespace LANRATIX.ACE.Games.TaskSwitch2.Match
{
    /// <summary>
    /// Purple is 0 and Orange is 1; the text display relies on these positions.
    /// </summary>
    public enum Colors
    {
        //order metters for the text display system
        Purple,
        Orange
    }
}
