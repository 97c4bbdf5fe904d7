/*
 * Base view that sequences present and dismiss through overridable hooks. It keeps one pending
 * callback for each, and clears the callback as it fires. Subclasses report user events through
 * ViewEventHandler, which the owner sets with SetEventHandler. It also runs delayed actions as
 * Unity coroutines and records the MonoBehaviour that hosts each one. CancelCoroutine and
 * CancelCoroutines then stop each coroutine on that same host.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using RALNOFEN.Utility;
using UnityEngine;

namespace TaskPattern
{
    // A plain view over scene elements (a MonoBehaviour holding the references).
    // Present: PreparePresent -> DoPresent -> AddListeners -> PresentDone (later, by the subclass, when DoPresent returns true).
    // Dismiss: RemoveListeners -> DoDismiss -> DismissDone.
    public class GeneralTaskView : ITaskView, ITaskViewWithCouroutines
    {
        /// <summary>
        /// The pending present callback. PresentDone clears it, so calling PresentDone twice
        /// reports only once.
        /// </summary>
        private Action<ITaskView> _presentDone;
        private Action<ITaskView> _dismissDone;
        /// <summary>
        /// Each running delayed action, paired with the MonoBehaviour that started it, because a
        /// coroutine is stopped through the MonoBehaviour that started it.
        /// </summary>
        private readonly List<KeyValuePair<MonoBehaviour, Coroutine>> _coroutines = new List<KeyValuePair<MonoBehaviour, Coroutine>>();

        public ITaskViewElements Elements { get; protected set; }
        public ITaskViewConfig Config { get; protected set; }
        /// <summary>
        /// Set by the owner through SetEventHandler; it is null until then, so subclasses invoke it
        /// null-conditionally.
        /// </summary>
        protected Action<ITaskView> ViewEventHandler { get; private set; }

        // ---  Setup  ---

        public virtual void SetElements(ITaskViewElements elements)
        {
            Elements = elements;
        }

        public virtual void SetConfig(ITaskViewConfig config)
        {
            Config = config;
        }

        /// <summary>
        /// Configure only forwards to SetConfig, so overriding SetConfig covers both entry points.
        /// </summary>
        public virtual void Configure(ITaskViewConfig config)
        {
            SetConfig(config);
        }

        public void SetEventHandler(Action<ITaskView> eventHandler)
        {
            ViewEventHandler = eventHandler;
        }

        // ---  Present  ---

        public virtual void Present(Action<ITaskView> presentDone = null)
        {
            _presentDone = presentDone;
            PreparePresent();
            bool presentsLater = DoPresent();
            // AddListeners runs even when DoPresent finishes later, so input can arrive before
            // PresentDone fires.
            AddListeners();
            // When DoPresent returns false, the present callback fires synchronously inside
            // Present.
            if (!presentsLater) PresentDone();
        }

        protected virtual void PreparePresent()
        {
        }

        // Return true to call PresentDone() yourself once presenting is over
        protected virtual bool DoPresent()
        {
            return false;
        }

        protected void PresentDone()
        {
            // The callback is copied and cleared before it is invoked. A callback that starts a
            // new Present therefore keeps the new callback it stored.
            Action<ITaskView> done = _presentDone;
            _presentDone = null;
            done?.Invoke(this);
        }

        public virtual void DidPresent()
        {
        }

        // ---  Dismiss  ---

        public void Dismiss(Action<ITaskView> dismissDone = null)
        {
            _dismissDone = dismissDone;
            // Listeners are removed first so no input reaches the view while it is being
            // dismissed.
            RemoveListeners();
            bool dismissesLater = DoDismiss();
            if (!dismissesLater) DismissDone();
        }

        // Return true to call DismissDone() yourself once dismissing is over
        protected virtual bool DoDismiss()
        {
            return false;
        }

        protected void DismissDone()
        {
            Action<ITaskView> done = _dismissDone;
            _dismissDone = null;
            done?.Invoke(this);
        }

        // ---  Listeners  ---

        protected virtual void AddListeners()
        {
        }

        protected virtual void RemoveListeners()
        {
        }

        // ---  Coroutines  ---

        // The view's elements run its coroutines when they are active, otherwise the shared coroutine host
        private MonoBehaviour CoroutineHost()
        {
            MonoBehaviour elements = Elements as MonoBehaviour;
            // Unity does not start coroutines on an inactive object, so an inactive or missing
            // elements object falls back to the shared host.
            if (elements != null && elements.isActiveAndEnabled) return elements;
            return CoroutineUtility.Mono;
        }

        public Coroutine RunAfterDelay(float delay, Action action)
        {
            MonoBehaviour host = CoroutineHost();
            // Declared before StartCoroutine so the completion lambda can capture it.
            // StartCoroutine runs the iterator only up to its first yield, and the wait makes the
            // lambda run later, after this variable is assigned.
            Coroutine coroutine = null;
            coroutine = host.StartCoroutine(DelayedAction(delay, () =>
            {
                // The entry is removed before the action runs, so an action that cancels
                // coroutines does not try to stop the one that is finishing.
                _coroutines.RemoveAll(entry => entry.Value == coroutine);
                action?.Invoke();
            }));
            // The coroutine is recorded only when Unity returned one.
            if (coroutine != null) _coroutines.Add(new KeyValuePair<MonoBehaviour, Coroutine>(host, coroutine));
            return coroutine;
        }

        private static IEnumerator DelayedAction(float delay, Action action)
        {
            yield return new WaitForSeconds(delay);
            action();
        }

        public void CancelCoroutine(Coroutine coroutine)
        {
            if (coroutine == null) return;
            // Walks backwards so RemoveAt skips no entries. Every entry matching the coroutine is
            // stopped and removed.
            for (int i = _coroutines.Count - 1; i >= 0; i--)
            {
                if (_coroutines[i].Value != coroutine) continue;
                // A host that compares to null, such as a destroyed object, is not called, but its
                // entry is still dropped.
                if (_coroutines[i].Key != null) _coroutines[i].Key.StopCoroutine(coroutine);
                _coroutines.RemoveAt(i);
            }
        }

        public void CancelCoroutines()
        {
            // The list is copied and emptied before any host is stopped, so the loop does not
            // iterate a list that changes.
            var running = _coroutines.ToArray();
            _coroutines.Clear();
            foreach (var entry in running)
            {
                if (entry.Key != null) entry.Key.StopCoroutine(entry.Value);
            }
        }
    }
}
