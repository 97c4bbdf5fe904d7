/*
 * Corsi timing values on top of the general timing config. EFMatCorsiTask casts its TimingConfig
 * to this type for the stimulus and response view configs.
 */
using TaskPattern;

namespace EFMatCorsi
{
    public class EFMatCorsiTimingConfig : GeneralTaskTimingConfig
    {
        /// <summary>
        /// Several names repeat fields of EFMatCorsiTaskConfig, but the two sets are separate
        /// values.
        /// </summary>
        public float waitAboveTime = 1.0f;
        public float itiDelay = 1f;
        public float selectionTime = 10f;
        public float demoStartDelay = 1f;
        public float betweenCueDelay = .5f;
        public float endDemoDelay = 1f;

        public float stimDisplayTime = 1f;

        public float feedbackDelay = 1.5f;
        public float feedbackDuration = 1.5f;
        public float defaultInstructionsTime = 5;

        public float longInstructionsBonusTime = 5;

        public float distractorTimeLimit = 5f;
    }
}
