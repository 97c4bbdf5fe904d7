using RALNOFEN.Parameters;

namespace Stimuli.SpatialRelease
{
    [PropertyGroupTitle("Number Selection", "")]
    public interface IMaskerNumberSelection : IPropertyGroup
    {
        /// <summary>
        /// The set of Numbers to consider when masking
        /// </summary>
        SelectionNumber GenerateNumber(ITargetTrack targetTrack, IMaskingTrack maskingTrack);

        /// <summary>
        /// This uses the specific track types, because only they expose numbers, not the common
        /// interfaces.
        /// </summary>
        SelectionNumber GetNumber();
    }
}
