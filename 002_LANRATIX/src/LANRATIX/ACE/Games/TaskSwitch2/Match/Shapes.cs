namespace LANRATIX.ACE.Games.TaskSwitch2.Match
{
    /// <summary>
    /// Sun is 0 and Moon is 1, and the text display depends on these positions.
    /// </summary>
    public enum Shapes
    {
        //order metters for the text display system
        Sun,
        Moon
    }
}
