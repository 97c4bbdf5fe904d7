using RALNOFEN.Audio;
using RALNOFEN.Parameters;
using System.Collections.Generic;

namespace Stimuli.SpatialRelease
{
    /// <summary>
    /// Target counterpart of the masking track; masking tracks generate their own values against
    /// it.
    /// </summary>
    [PropertyGroupTitle("Target Track", "")]
    public interface ICommonTargetTrack : IPropertyGroup
    {
        bool HasLevelRegulation();

        Talker GetTalker();

        Callsign GetCallsign();

        TalkerLanguage GetTalkerLanguage();

        /// <summary>
        /// The plural getters return the candidate lists; the singular getters return one value.
        /// </summary>
        List<Talker> GetTalkers();

        List<Callsign> GetCallsigns();

        /// <summary>
        /// Apply all track transforms to the stream.
        /// </summary>
        /// <param name="inputStream">Raw Unadulterated Stream</param>
        /// <param name="target">Is this the target track?</param>
        /// <returns>The stream with applied transforms</returns>
        IBGCStream ApplyTransforms(IBGCStream inputStream, bool target);
    }
}
