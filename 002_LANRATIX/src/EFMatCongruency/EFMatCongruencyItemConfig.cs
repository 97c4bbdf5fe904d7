using TaskPattern;

namespace EFMatCongruency
{
/// <summary>
/// A simple data container that describes how an item is displayed.
/// This should be set by the dataset item configurator.
/// </summary>
public class EFMatCongruencyItemConfig
{
    public string problemType;

    public bool useImagesA;
    public int imagesIndex;

    public bool usesShapesA;
    public int shapesIndex;

    public bool useColorsA;
    public int colorsIndex;

    public bool targetLeft;

    public float delay;
    /// <summary>
    /// Only duration has a non-default start value (1). Every other field is false, 0 or null until
    /// the configurator fills it.
    /// </summary>
    public float duration = 1f;
}
}
