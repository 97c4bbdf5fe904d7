/*
 * Per-trial settings for the response view, filled by the task's NextResponseViewConfig and copied
 * into the presenter; the task leaves cueTime at its default.
 */
using UnityEngine;
using TaskPattern;
using EFMatCongruency;
using EFMat;

namespace EFMatCorsiDistractor
{
    public class EFMatCorsiDistractorResponseViewConfig : EFMatCongruencyResponseViewConfig
    {
        public EFMatCorsiDistractorTimingConfig timingConfig;
        public EFMatCongruencyStimulusSet stimulusSet;
        public EFMatCongruencyItemConfig responseAConfig;
        public EFMatCongruencyItemConfig responseBConfig;
        public float cueTime = 0.5f;
    }
}
