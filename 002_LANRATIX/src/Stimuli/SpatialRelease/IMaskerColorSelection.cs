using RALNOFEN.Parameters;

namespace Stimuli.SpatialRelease
{
    [PropertyGroupTitle("Color Selection", "")]
    public interface IMaskerColorSelection : IPropertyGroup
    {
        /// <summary>
        /// The set of Colors to consider when masking
        /// </summary>
        SelectionColor GenerateColor(ITargetTrack targetTrack, IMaskingTrack maskingTrack);

        /// <summary>
        /// This takes ITargetTrack and IMaskingTrack, since only those expose colors, not the
        /// common interfaces.
        /// </summary>
        SelectionColor GetColor();
    }
}
