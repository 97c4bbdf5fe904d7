/*
 * Per-trial settings for the stimulus view, built by the task; DoPresent reads stimulusSet,
 * stimConfig and accuracy, and the task sets isBelowThreshold to false.
 */
using EFMatCongruency;
using EFMat;

namespace EFMatCorsiDistractor
{
    public class EFMatCorsiDistractorStimulusViewConfig : EFMatCongruencyStimulusViewConfig
    {
        public EFMatCorsiDistractorTimingConfig timingConfig;
        public EFMat.EFMatCongruencyStimulusSet stimulusSet;
        public EFMatCongruencyItemConfig stimConfig;
        public double accuracy;
        public bool isBelowThreshold;
        public double preTaskTime;
    }
}
