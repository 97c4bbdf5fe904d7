/*
 * Groups per-track info for one trial: a target and two maskers.
 */
namespace Stimuli.SpatialRelease
{
    public struct SpatialReleaseTrialInfo
    {
        public SpatialReleaseTrackInfo target;
        public SpatialReleaseTrackInfo masker1;
        public SpatialReleaseTrackInfo masker2;
    }
}
