/*
 * Drives an ILerpAction from a coroutine on the target. Activate first stops any run in progress
 * and fires its interrupted callback. It then initializes the new action and either jumps it to
 * progress 1 or starts Run. The fields running and runningInterruptedCallback describe the one run
 * in progress. Both are cleared before any callback fires, so a callback may call Activate again
 * without re-interrupting.
 */
using System;
using System.Collections;
using UnityEngine;

namespace RALNOFEN.MonoUtility.Interpolation
{
    // Runs one lerp action at a time on its target, over a duration of unscaled time; a new one interrupts the running one
    public class LerpHandler<T> where T : MonoBehaviour
    {
        private readonly T target;
        private IEnumerator running;
        private Action<T> runningInterruptedCallback;

        public LerpHandler(T target)
        {
            this.target = target;
        }

        public void Activate(float duration, ILerpAction<T> lerpAction, Action<T> startedCallback = null,
                             Action<T> finishedCallback = null, Action<T> interruptedCallback = null)
        {
            Interrupt();

            lerpAction.Initialize(target);
            startedCallback?.Invoke(target);

            if (!target.isActiveAndEnabled || duration <= 0f)
            {
                // Nothing runs on an inactive object: the action goes straight to its end
                lerpAction.CallAction(1f);
                finishedCallback?.Invoke(target);
                return;
            }

            runningInterruptedCallback = interruptedCallback;
            running = Run(duration, lerpAction, finishedCallback);
            target.StartCoroutine(running);
        }

        private void Interrupt()
        {
            if (running == null)
            {
                return;
            }

            // A destroyed target compares equal to null in Unity, so its coroutine is not stopped,
            // but the interrupted callback still fires.
            if (target != null)
            {
                target.StopCoroutine(running);
            }

            Action<T> callback = runningInterruptedCallback;
            running = null;
            runningInterruptedCallback = null;
            callback?.Invoke(target);
        }

        private IEnumerator Run(float duration, ILerpAction<T> lerpAction, Action<T> finishedCallback)
        {
            float elapsed = 0f;
            while (elapsed < duration)
            {
                lerpAction.CallAction(elapsed / duration);
                yield return null;
                // Unscaled time keeps the animation running while Time.timeScale is 0. Inside the
                // loop progress stays below 1, and exactly 1 is sent after it.
                elapsed += Time.unscaledDeltaTime;
            }

            lerpAction.CallAction(1f);
            running = null;
            runningInterruptedCallback = null;
            finishedCallback?.Invoke(target);
        }
    }
}
