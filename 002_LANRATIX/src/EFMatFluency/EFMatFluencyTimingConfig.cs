/*
 * Holds the fluency task's timing defaults as public fields. These include the assessment length
 * of 180, and pairs of similarly named fields for stimulus preparation, cue, response and practice
 * highlight times, each pair with matching defaults.
 */
using RALNOFEN.Experiment;
using RALNOFEN.Experiment.Tapping;
using EFMatCancellation;
using TaskPattern;
using UnityEngine;

namespace EFMatFluency
{
    public class EFMatFluencyTimingConfig : GeneralTaskTimingConfig
    {
        public float itiTime = 0;
        public float STIM_PREP_DURATION = 1f;
        public float CUE_DURATION = 3f;
        public float RESPONSE_DURATION = 30f;
        public float practiceResponseHighlightTime = 0.5f;
        public float StimPrepDuration = 1f;
        public float CueDuration = 3f;
        public float ResponseTime = 30f;
        public float PracticeResponseHighlightTime = 0.5f;
        public int assessmentTimer = 180;
        public float feedbackTime = .5f;
    }
}
