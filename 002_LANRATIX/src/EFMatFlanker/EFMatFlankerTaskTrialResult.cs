/*
 * Result of one flanker trial: presentation time, response time (-1 on timeout), the timeout and
 * switch flags, and the response direction.
 */
using EFMatCongruency;
using TaskPattern;
using UnityEngine;

namespace EFMatFlanker
{
    public class EFMatFlankerTaskTrialResult : GeneralTaskTrialResult
    {
        public double presentationTime;
        public double responseTime;
        public bool timedOut;
        public bool isSwitchTrial;
        public EFMatCongruencyDatasetItem.Direction response;
    }
}
