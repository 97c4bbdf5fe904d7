/*
 * Serializable timing values for the task, extending the general timing config. It holds two
 * parallel sets of defaults for stimulus preparation, cue, response and practice highlight times.
 */
using System;
using UnityEngine;

namespace EFMatPasat {
    [Serializable]
    public class EFMatPasatTimingConfig : TaskPattern.GeneralTaskTimingConfig 
    {
        public float STIM_PREP_DURATION = 1.0f; 
        public float CUE_DURATION = 3.0f;
        public float RESPONSE_DURATION = 30.0f;

        public float practiceResponseHighlightTime = 0.5f; 
        
        
        public float StimPrepDuration = 1.0f;
        public float CueDuration = 3.0f;
        public float ResponseTime = 30.0f;
        public float PracticeResponseHighlightTime = 0.5f; 
    }
}
