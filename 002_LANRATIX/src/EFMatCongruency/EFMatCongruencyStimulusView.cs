/*
 * Stimulus view that shows its container on presentation and provides a one-at-a-time frame timer.
 * RunFunctionAfterTime stops every coroutine on the elements component before starting a new one,
 * so only the latest timer survives. Dismissal stops them all, so a pending callback cannot fire
 * afterwards.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TaskPattern;
using System;
using CielaSpike;


namespace EFMatCongruency
{
    ///<summary>
    /// Container for stimulus for the EFMatCongruency task.
    ///</summary>
    public class EFMatCongruencyStimulusView : GeneralTaskView
    {
        private bool _usingJitter = false;
        private IEnumerator _timer;
        private EFMatCongruencyStimulusViewElements _elements
        {
            get { return Elements as EFMatCongruencyStimulusViewElements; }
        }
        private EFMatCongruencyStimulusViewConfig _config
        {
            get { return Config as EFMatCongruencyStimulusViewConfig; }
        }
        private float _cueTime = 1f;

        override protected void PreparePresent()
        {
        }
        override protected bool DoPresent()
        {
            _elements.container.gameObject.SetActive(true);
            return false;
        }
        
        override protected bool DoDismiss()
        {
            _elements.StopAllCoroutines();
            return false;
        }

        public void RunFunctionAfterTime(float timeInSeconds, Action callback)
        {
            _elements.StopAllCoroutines();
            _elements.StartCoroutine(TimedCoroutine(timeInSeconds, callback));
        }

        public IEnumerator TimedCoroutine(float timeInSeconds, Action callback)
        {
            float endTime = UnityEngine.Time.time + timeInSeconds;

            // The do-while always yields at least one frame, so a zero time still waits a frame.
            // For example, 0.5 seconds started at Time.time 10 fires on the first frame at or past
            // 10.5, in scaled time.
            do {
                yield return null;
            } while (UnityEngine.Time.time < endTime);
            callback();
        }
    }
}
