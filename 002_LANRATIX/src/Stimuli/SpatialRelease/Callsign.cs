namespace Stimuli.SpatialRelease
{
    // The call sign a masker or target track says; the tracks only name the type
    public enum Callsign
    {
    };
}
