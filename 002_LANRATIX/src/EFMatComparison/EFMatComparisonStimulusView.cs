/*
 * Presents the comparison stimulus container and runs one-shot timers on the elements'
 * MonoBehaviour. RunFunctionAfterTime stops any running coroutine before starting a new
 * TimedCoroutine, so only one timer is pending. Dismissing the view stops it too, so the callback
 * does not fire after dismissal.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using RALNOFEN.Utility;
using TaskPattern;

namespace EFMatComparison
{
    public class EFMatComparisonStimulusView : GeneralTaskView
    {
        private bool _usingJitter = false;
        private float _cueTime = 1.0f;
        private IEnumerator _timer;

        private EFMatComparisonStimulusViewElements _elements => Elements as EFMatComparisonStimulusViewElements;
        private EFMatComparisonStimulusViewConfig _config => Config as EFMatComparisonStimulusViewConfig;

        protected override void PreparePresent()
        {
        }

        protected override bool DoPresent()
        {
            _elements.container.gameObject.SetActive(true);
            return false;
        }

        protected override bool DoDismiss()
        {
            _elements.StopAllCoroutines();
            return false;
        }

        public void RunFunctionAfterTime(float timeInSeconds, Action callback)
        {
            // StopAllCoroutines stops every coroutine on that MonoBehaviour, not only timers
            // started here.
            _elements.StopAllCoroutines();
            _elements.StartCoroutine(TimedCoroutine(timeInSeconds, callback));
        }

        /// <summary>
        /// The do-while waits at least one frame even for zero or negative times. Time.time is
        /// scaled game time, so a timeScale of 0 holds the callback back. With 0.5 seconds at
        /// Time.time 10, the callback runs on the first frame at or after 10.5.
        /// </summary>
        public IEnumerator TimedCoroutine(float timeInSeconds, Action callback)
        {
            float endTime = Time.time + timeInSeconds;

            do
            {
                yield return null;
            }
            while (Time.time < endTime);

            callback();
        }
    }
}
