namespace DBG
{
    // Named by `using Debug = DBG.Debug;` in the Corsi views, which log nothing through it.
    public static class Debug
    {
    }
}
