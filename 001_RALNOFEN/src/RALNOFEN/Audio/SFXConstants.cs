namespace RALNOFEN.Audio
{
    // The sound-effect names that the legacy comparison games import with `using static`; they play none.
    public static class SFXConstants
    {
    }
}
