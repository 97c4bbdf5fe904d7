/*
 * Congruency timing with an added preTaskTime, which defaults to 0.5.
 */
using EFMatCongruency;

namespace EFMatCorsiDistractor
{
    public class EFMatCorsiDistractorTimingConfig : EFMatCongruencyTimingConfig
    {
        public float preTaskTime = .5f; 
    }
}
