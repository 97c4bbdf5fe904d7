/*
 * Selects which contour parameter adapts; None is 0, MAX is 4.
 */
namespace Vision
{
    public enum ContourAdaptiveParameter
    {
        None,
        OrientationJitter,
        SpatialJitter,
        Count,
        MAX
    }
}
