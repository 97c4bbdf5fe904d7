/*
 * Per-trial settings for the flanker stimulus view: the stimulus set, the target and distractor
 * item configs, and jitter, which is on by default with a 0.4 step.
 */
using System.Collections.Generic;
using EFMat;
using EFMatCongruency;
using TaskPattern;
using UnityEngine;

namespace EFMatFlanker
{
    public class EFMatFlankerStimulusViewConfig : EFMatCongruencyStimulusViewConfig
    {
        public EFMatCongruencyStimulusSet stimulusSet;
        public EFMatCongruencyItemConfig targetConfg;
        public List<EFMatCongruencyItemConfig> distractorConfigs;
        public bool usingJitter = true;
        public double jitterAmount = 0.4;
    }
}
