/*
 * A countdown that stores an absolute finish time on Unity's fixed-time clock.
 */
using System;
using UnityEngine;

namespace AlriDex.Utils
{
    [Serializable]
    public struct OldCountDown
    {
        private float finishTime;

        public float TimeToFinish()
        {
            return finishTime - Time.fixedTime;
        }
        
        public bool HasFinished()
        {
            return finishTime <= Time.fixedTime;
        }

        public void Stop()
        {
            this.finishTime = 0f;
        }

        public void Restart(float timeAmount)
        {
            // One extra fixed step is added, so Restart(2) at fixedTime 10 with a 0.02 step
            // finishes at 12.02.
            this.finishTime = Time.fixedTime + timeAmount + Time.fixedDeltaTime;
        }
    }
}
