using RALNOFEN.Parameters;

namespace Stimuli.SpatialRelease
{
    [PropertyGroupTitle("Talker Selection", "")]
    public interface IMaskerTalkerSelection : IPropertyGroup
    {
        /// <summary>
        /// The set of Talkers to consider when masking
        /// </summary>
        Talker GenerateTalker(ICommonTargetTrack targetTrack, ICommonMaskingTrack maskingTrack);

        Talker GetTalker();

        /// <summary>
        /// The language is read alongside the talker, matching the pair exposed by the common track
        /// interfaces.
        /// </summary>
        TalkerLanguage GetTalkerLanguage();
    }
}
