using RALNOFEN.Parameters;

namespace Stimuli.SpatialRelease
{
    [PropertyGroupTitle("Callsign Selection", "")]
    public interface IMaskerCallsignSelection : IPropertyGroup
    {
        /// <summary>
        /// The set of Callsigns to consider when masking
        /// </summary>
        Callsign GenerateCallsign(ICommonTargetTrack targetTrack, ICommonMaskingTrack maskingTrack);

        /// <summary>
        /// GetCallsign reads a value, while GenerateCallsign derives a new one from the target and
        /// masking tracks.
        /// </summary>
        Callsign GetCallsign();
    }
}
