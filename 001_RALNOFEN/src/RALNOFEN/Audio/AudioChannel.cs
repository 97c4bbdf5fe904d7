namespace RALNOFEN.Audio
{
    // An ear of a two-channel (interlaced) stream, or both
    public enum AudioChannel
    {
        Left = 0,
        Right = 1,
        Both = 2
    }
}
