using RALNOFEN.Audio;
using RALNOFEN.Parameters;
using Stimuli.Synthesized;
using Stimuli.Transforms;

namespace Stimuli.SpatialRelease
{
    /// <summary>
    /// This should be deprecated as all of these tracks are merging into a common track.
    /// </summary>
    [PropertyGroupTitle("Target Track", "")]
    public interface ITargetPipesTrack : ICommonTargetTrack
    {
        /// <summary>
        /// An collection of transforms that should be applied to the Target Track.
        /// </summary>
        TransformCollection GetTargetTransforms();
    }
}
