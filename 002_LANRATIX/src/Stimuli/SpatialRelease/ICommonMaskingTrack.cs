using RALNOFEN.Audio;
using RALNOFEN.Parameters;

namespace Stimuli.SpatialRelease
{
    /// <summary>
    /// Shared contract for masking tracks. The Get methods return the designated value, while the
    /// Generate methods take both a target track and a masking track, so a new talker or callsign
    /// can be chosen with respect to the other tracks in the trial. ApplyTransforms takes a target
    /// flag, so the same track code can serve target and masker streams.
    /// </summary>
    [PropertyGroupTitle("Masking Track", "")]
    public interface ICommonMaskingTrack : IPropertyGroup
    {
        /// <summary>
        /// Is this Track Enabled?  
        /// </summary>
        bool GetEnabled();

        /// <summary>
        /// Does this Track regulate level?
        /// </summary>
        /// <returns>Level Regulation status</returns>
        bool HasLevelRegulation();

        /// <summary>
        /// Get the designated Talker
        /// </summary>
        /// <returns>Track Talker</returns>
        Talker GetTalker();

        /// <summary>
        /// Create a new Talker with respect to the other tracks in this trial.
        /// </summary>
        /// <returns>Generated Talker</returns>
        Talker GenerateTalker(ICommonTargetTrack targetTrack, ICommonMaskingTrack maskingTrack);

        /// <summary>
        /// The Language for this track
        /// </summary>
        /// <returns>Talker Language</returns>
        TalkerLanguage GetTalkerLanguage();

        /// <summary>
        /// Get the designated Callsign
        /// </summary>
        /// <returns>Track Callsign</returns>
        Callsign GetCallsign();

        /// <summary>
        /// Create a new Callsign with respect to the other tracks in this trial.
        /// </summary>
        /// <returns>Generated Callsign</returns>
        Callsign GenerateCallsign(ICommonTargetTrack targetTrack, ICommonMaskingTrack maskingTrack);

        /// <summary>
        /// Apply all track transforms to the stream.
        /// </summary>
        /// <param name="inputStream">Raw Unadulterated Stream</param>
        /// <param name="target">Is this the target track?</param>
        /// <returns>The stream with applied transforms</returns>
        IBGCStream ApplyTransforms(IBGCStream inputStream, bool target);
    }
}
