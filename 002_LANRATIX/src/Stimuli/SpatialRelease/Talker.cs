namespace Stimuli.SpatialRelease
{
    public enum Talker
    {
        /// <summary>
        /// The Coordinate Response Measure Talker Number.
        /// As well as the general "Default", "Invalid"
        /// </summary>
        _0,
        _1,
        _2,
        _3,
        _4,
        _5,
        _6,
        _7,
        /// <summary>
        /// MAX is 8, one past _7, and it bounds the valid talker values.
        /// </summary>
        MAX
    };
}
