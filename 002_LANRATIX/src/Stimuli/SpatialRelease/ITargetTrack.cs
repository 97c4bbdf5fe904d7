/*
 * Extends the common target track with color, number and target transforms, offering a single pick
 * and the full list for colors and numbers.
 */
using RALNOFEN.Audio;
using RALNOFEN.Parameters;
using System.Collections.Generic;

namespace Stimuli.SpatialRelease
{
    [PropertyGroupTitle("Target Track", "")]
    public interface ITargetTrack : ICommonTargetTrack
    {
        SelectionColor GetColor();

        SelectionNumber GetNumber();

        Transforms.TransformCollection GetTargetTransforms();

        List<SelectionColor> GetColors();

        List<SelectionNumber> GetNumbers();
    }
}
