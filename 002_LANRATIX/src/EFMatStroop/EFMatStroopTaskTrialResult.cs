/*
 * Per-trial Stroop result; EvaluateTrial sets responseTime to -1 and isCorrect to false on a
 * timeout.
 */
using UnityEngine;
using TaskPattern;

namespace EFMatStroop
{
    [System.Serializable]
    public class EFMatStroopTaskTrialResult : GeneralTaskTrialResult
    {
        public double presentationTime;
        public double responseTime;
        public bool timedOut;
        public bool isSwitchTrial;
    }
}
