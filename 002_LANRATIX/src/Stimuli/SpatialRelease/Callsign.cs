namespace Stimuli.SpatialRelease
{
    public enum Callsign
    {
        /// <summary>
        /// The call signs of the Coordinate Response Measure
        /// </summary>
        Arrow,
        Baron,
        Charlie,
        Eagle,
        Hopper,
        Laker,
        Ringo,
        Tiger,
        MAX
    };
}
