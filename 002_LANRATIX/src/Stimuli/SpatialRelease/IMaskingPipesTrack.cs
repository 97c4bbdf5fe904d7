using RALNOFEN.Audio;
using RALNOFEN.Parameters;
using Stimuli.Synthesized;
using Stimuli.Transforms;

namespace Stimuli.SpatialRelease
{
    /// <summary>
    /// This should be deprecated as all of these tracks are merging into a common track.
    /// </summary>
    [PropertyGroupTitle("Masking Track", "")]
    public interface IMaskingPipesTrack : ICommonMaskingTrack
    {

        /// <summary>
        /// An collection of transforms that should be applied to all Masking tracks.
        /// </summary>
        TransformCollection GetMaskerTransforms();
    }
}
