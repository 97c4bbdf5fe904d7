/*
 * Adds number and color to the common masking track, each read by a getter or produced by a
 * generator given target and masking tracks.
 */
using RALNOFEN.Audio;
using RALNOFEN.Parameters;

namespace Stimuli.SpatialRelease
{
    [PropertyGroupTitle("Masking Track", "")]
    public interface IMaskingTrack : ICommonMaskingTrack
    {
        SelectionNumber GetNumber();

        SelectionNumber GenerateNumber(ITargetTrack targetTrack, IMaskingTrack maskingTrack);

        SelectionColor GetColor();

        SelectionColor GenerateColor(ITargetTrack targetTrack, IMaskingTrack maskingTrack);
    }
}
