/*
 * Animates a speech bubble that opens from a dot, streaks across by sliding its right anchor, then
 * fades in its own tweens and the sequence button. Closing hides the current sequence and reverses
 * those steps. Open, Close and Toggle each start a coroutine that waits until start-up is over and
 * no other transition is running, so requests queue instead of overlapping. Each callback runs
 * only once its transition has finished.
 */
using System;
using System.Collections;
using LANRATIX.ACE.UI;
using UnityEngine;

namespace LANRATIX.ACE.GamesMap {
    [RequireComponent(typeof(UIWidget))]
    public class SpeechBubble : LANRATIX.ACE.Core.BaseComponent {
        [SerializeField]
        float _openDuration = 1f;

        [SerializeField]
        float _closeDelay = 0.5f;

        [SerializeField]
        SequenceButton _sequenceBtn;

        [SerializeField]
        UISprite _dotSprite;

        [SerializeField]
        private UIPlaySound _openingSound;

        private UIWidget _widget;
        bool _isOpen;
        /// <summary>
        /// _isOnTransition is the flag Open and Close wait on; _isOpen changes only at the end of a
        /// transition.
        /// </summary>
        bool _isOnTransition;

        UITweener[] _openingTweens;
        UITweener[] _dotTweens;
        private bool _started;

        public void Open(DialogSequence sequence, Action callback) {
            StartCoroutine(_Open(sequence, callback));
        }

        public void Close(Action callback = null) {
            StartCoroutine(_Close(callback));
        }

        protected override void Awake() {
            base.Awake();

            _started = false;
            _widget = GetComponent<UIWidget>();

            _dotTweens = _dotSprite.GetComponents<UITweener>();
            _openingTweens = GetComponents<UITweener>();

            // Dot and widget are collapsed here so nothing shows before the first Open.
            _dotSprite.transform.localScale = Vector3.zero;
            _widget.transform.localScale = new Vector3(0, 1, 1);

            _isOpen = false;
            _isOnTransition = false;
        }

        protected override void Start() {
            base.Start();

            StartCoroutine(_Start());
        }

        IEnumerator _Start() {
            // Start-up ends after eleven frames: ten in the loop plus one more.
            for (int i = 0; i < 10; i++) {
                yield return null;
            }
            yield return null;
            _started = true;
        }

        /// <summary>
        /// The choice comes from _isOpen, which turns true only when opening has finished, so
        /// toggling during an opening queues a second open rather than a close.
        /// </summary>
        public void Toggle(Action openCallback = null, Action closeCallback = null) {
            if (_isOpen) {
                Close(closeCallback);
            } else {
                Open(null, openCallback);
            }

        }

        IEnumerator _Open(DialogSequence sequence = null, Action callback = null) {
            do {
                yield return null;
            } while (!_started || _isOnTransition);
            // Full scale is restored while the right anchor is still far left; AnimateBackground
            // then sets it to -width and slides it to 0.
            _widget.rightAnchor.absolute = -4000;
            _widget.transform.localScale = Vector3.one;
            _isOnTransition = true;

            // A null sequence, as passed by Toggle, keeps the button's current one.
            if (sequence != null) {
                _sequenceBtn.SetSequence(sequence);
            }

            // Make the dot appear where the button is.
            var dotWaitDelay = 0f;
            foreach(var tweener in _dotTweens) {
                tweener.PlayForward();
                dotWaitDelay = Math.Max(dotWaitDelay, tweener.delay + tweener.duration);
            }

            yield return new WaitForSeconds(dotWaitDelay);

            _openingSound.Play();
            
            // Streak across the screen.
            yield return StartCoroutine(AnimateBackground(true));

            // Fade in the background and the sequence btn.
            var openWaitDelay = 0f;
            foreach (var tweener in _openingTweens) {
                tweener.PlayForward();
                openWaitDelay = Math.Max(openWaitDelay, tweener.delay + tweener.duration);
            }

            yield return new WaitForSeconds(openWaitDelay);

            _sequenceBtn.Show();

            _isOpen = true;

            if (callback != null) callback();

            _isOnTransition = false;
        }

        IEnumerator _Close(Action callback = null) {
            do {
                yield return null;
            } while (!_started || _isOnTransition);
            // The current sequence is hidden before the close delay, so its content goes before
            // the bubble animates.
            var currentSeq = _sequenceBtn.GetSequence();
            if (currentSeq != null) {
                currentSeq.Hide();
            }
            
            yield return new WaitForSeconds(_closeDelay);

            _isOnTransition = true;

            _sequenceBtn.SetEnabled(false);
            _sequenceBtn.Hide(false);

            var closeWaitDelay = 0f;
            // Reversing waits on the longest duration only; delays are not counted.
            foreach (var tweener in _openingTweens) {
                tweener.PlayReverse();
                closeWaitDelay = Math.Max(closeWaitDelay, tweener.duration);
            }
            yield return new WaitForSeconds(closeWaitDelay);

            // Not awaited, so the background slides back while the dot tweens reverse.
            StartCoroutine(AnimateBackground(false));

            closeWaitDelay = 0f;
            foreach (var tweener in _dotTweens) {
                tweener.PlayReverse();
                closeWaitDelay = Math.Max(closeWaitDelay, tweener.duration);
            }

            yield return new WaitForSeconds(closeWaitDelay);

            _widget.transform.localScale = new Vector3(0, 1, 1);

            _isOpen = false;
            
            if (callback != null) callback();

            _isOnTransition = false;
        }

        /// <summary>
        /// The width is the x of the right side minus the x of the left side, since NGUI's GetSides
        /// returns left, top, right and bottom. Opening takes _openDuration seconds; closing takes
        /// a fixed 0.7 seconds (speed about 1.43 per second). With a width of 800, opening moves
        /// the offset from -800 to 0.
        /// </summary>
        IEnumerator AnimateBackground(bool open) {
            var bounds = _widget.rightAnchor.GetSides(_widget.leftAnchor.target);
            var width = (int) (bounds[2].x - bounds[0].x);
            var slideSpeed = open ? 1f / _openDuration : 1f / 0.7f;
            if (open) {
                _widget.rightAnchor.absolute = -width;
            } else {
                _widget.rightAnchor.absolute = 0;
                slideSpeed *= -1f;
            }
            float spriteRightSide = _widget.rightAnchor.absolute;
            var lerpRange = open ? 0f : 1f;
            while (true) {
                spriteRightSide = Mathf.Lerp(-width, 0, lerpRange);
                lerpRange += slideSpeed * Time.deltaTime;
                _widget.rightAnchor.absolute = Mathf.RoundToInt(spriteRightSide);
                if (open && lerpRange >= 1f || !open && lerpRange <= 0f) {
                    break;
                }
                yield return new WaitForEndOfFrame();
            }
            yield return null;
        }

        /// <summary>
        /// Sets the button's sequence without opening the bubble.
        /// </summary>
        public void SetSequence(DialogSequence sequence) {
            _sequenceBtn.SetSequence(sequence);
        }
    }
}
