/*
 * Animates an instructions speech bubble that hosts a DialogSequence. When it opens, the avatar
 * appears, a dot grows, and the background streaks across by sliding its right anchor. The
 * sequence button is then shown and the sequence moves to its first frame. Closing runs these
 * steps in reverse and, by default, starts when the sequence raises OnSequenceFinished. Start
 * waits ten frames before it collapses the layout and sets _started, and Open and Close both wait
 * on _started, so they can be called at any time. In edit mode Awake still anchors the sequences,
 * but nothing is hidden or animated.
 */
using System.Collections;
using System.Collections.Generic;
using LANRATIX.ACE.UI;
using UnityEngine;

namespace LANRATIX.ACE.GamesMap {
    [ExecuteInEditMode]
    [RequireComponent(typeof(UIWidget))]
    public class InstructionsSpeechBubble : LANRATIX.ACE.Core.BaseComponent {
        [SerializeField]
        private bool _openOnStart = true;

        [SerializeField]
        private bool _closeOnSequenceFinish = true;

        [SerializeField]
        private float _closeDelay = 0.5f;

        [HideInInspector]
        public DialogSequence Sequence;

        [SerializeField]
        private SequenceButton _sequenceBtn;

        [SerializeField]
        private UISprite _dotSprite;

        [SerializeField]
        private UISprite _faradaySprite;

        [SerializeField]
        private UIWidget _backgroundWidget;

        [SerializeField]
        private UIPlaySound _openingSound;

        [SerializeField]
        private bool _hideFaradayAvatarOnClose;

        private UIWidget _parentWidget;

        private TweenWidth _backgroundTweenWidth;
        private TweenScale _dotTweenScale;
        private UITweener _faradayTween;
        private bool _started;

        public void Open() {
            StartCoroutine(_Open());
        }

        public void Close() {
            StartCoroutine(_Close());
        }

        /// <summary>
        /// The previous sequence is unsubscribed first so that finishing it no longer closes this
        /// bubble; calling again with the same sequence leaves exactly one subscription. The
        /// sequence must not be null.
        /// </summary>
        public void SetSequence(DialogSequence sequence) {
            if (Sequence != null) {
                Sequence.OnSequenceFinished -= OnSequenceFinished;
            }
            Sequence = sequence;
            Sequence.OnSequenceFinished += OnSequenceFinished;
            _sequenceBtn.SetSequence(Sequence);
        }

        protected override void Awake() {
            base.Awake();

            _started = false;

            _faradayTween = _faradaySprite.GetComponent<UITweener>();

            _parentWidget = GetComponent<UIWidget>();

            // Inactive children are included, so hidden sequences are found too.
            var sequences = GetComponentsInChildren<DialogSequence>(true);
            // Only assign do this automatically if there is only one sequence in the bubble
            if (sequences.Length == 1) {
                Sequence = sequences[0];
            }

            // Every child sequence, even when several exist and none is auto-assigned, is
            // stretched to fill the background widget (relative anchors 0 to 1 on each side).
            foreach (var sequence in sequences) {
                sequence.GetComponent<UIRect>().SetAnchor(_backgroundWidget.gameObject, 0f, 0f, 1f, 1f);
            }

            _backgroundTweenWidth = _backgroundWidget.GetComponent<TweenWidth>();
            _dotTweenScale = _dotSprite.GetComponent<TweenScale>();

            // Hiding only in play mode keeps the bubble visible while editing, because
            // ExecuteInEditMode also runs Awake in the editor.
            if (Application.isPlaying) {
                _parentWidget.alpha = 0;

                _faradaySprite.alpha = 0;
            }
        }

        protected override void Start() {
            base.Start();

            if (Application.isPlaying) {
                StartCoroutine(_Start());
            }
        }

        IEnumerator _Start() {
            // Layout starts only after ten frames. SetSequence here subscribes whatever Sequence
            // holds by then, whether auto-assigned in Awake or set through the public field.
            for (int i = 0; i < 10; i++) {
                yield return null;
            }
            SetSequence(Sequence);

            // Dot at zero scale, background squashed to zero width and its right anchor pushed far
            // left, so nothing of the bubble shows until Open.
            _dotSprite.transform.localScale = Vector3.zero;
            _backgroundWidget.transform.localScale = new Vector3(0, 1, 1);
            _backgroundWidget.rightAnchor.absolute = -4000;

            _sequenceBtn.Hide(true);
            _parentWidget.alpha = 1;
            _started = true;
            if (_openOnStart) {
                Open();
            }
        }

        IEnumerator _Open() {
            do {
                yield return null;
            } while (!_started);
            _sequenceBtn.SetSequence(Sequence);

            // PlayForward followed by ResetToBeginning restarts the avatar tween from its start,
            // even if it has already played.
            _faradayTween.PlayForward();
            _faradayTween.ResetToBeginning();
            
            yield return new WaitForSeconds(1f);
            _openingSound.Play();

            _dotTweenScale.PlayForward();
            _dotTweenScale.ResetToBeginning();

            // The background appears only once the dot tween's delay plus duration has passed,
            // after the avatar's one-second lead.
            yield return new WaitForSeconds(_dotTweenScale.delay + _dotTweenScale.duration);

            _backgroundWidget.transform.localScale = Vector3.one;

            // Streak across the screen.
            yield return StartCoroutine(AnimateBackground(true));

            _sequenceBtn.Show();

            // GoNext is called after the button is shown, so the first frame starts with its
            // controls visible.
            Sequence.GoNext();
            yield return null;
        }

        IEnumerator _Close() {
            // The close delay is waited first, and only then is _started checked.
            yield return new WaitForSeconds(_closeDelay);
            do {
                yield return null;
            } while (!_started);
            _sequenceBtn.Hide(false);

            yield return StartCoroutine(AnimateBackground(false));

            // Restoring the collapsed scale matches the state _Start sets up, so a later Open
            // begins from the same layout.
            _backgroundWidget.transform.localScale = new Vector3(0, 1, 1);

            _dotTweenScale.PlayReverse();

            yield return new WaitForSeconds(_dotTweenScale.duration);
            
            // With the flag off the avatar stays visible after closing.
            if (_hideFaradayAvatarOnClose) {
                _faradayTween.PlayReverse();
                yield return new WaitForSeconds(_faradayTween.duration);
            }

            yield return null;
        }

        void OnSequenceFinished(DialogSequence sequence) {
            if (!_closeOnSequenceFinish) return;
            Close();
        }

        /// <summary>
        /// Moves the right anchor's absolute offset between -width and 0, one Lerp step per frame.
        /// Speed is the fraction of the distance covered per second: opening takes
        /// _backgroundTweenWidth.duration seconds and closing takes _closeDelay seconds. For
        /// example, a duration of 0.5 gives a speed of 2, so at 60 fps lerpRange grows by about
        /// 0.033 per frame and the slide lasts about 30 frames.
        /// </summary>
        IEnumerator AnimateBackground(bool open) {
            var bounds = _backgroundWidget.rightAnchor.GetSides(_backgroundWidget.leftAnchor.target);
            var width = (int) (bounds[2].x + bounds[0].x);
            var slideSpeed = open ? 1f / _backgroundTweenWidth.duration : 1f / _closeDelay;
            if (open) {
                _backgroundWidget.rightAnchor.absolute = -width;
            } else {
                _backgroundWidget.rightAnchor.absolute = 0;
                slideSpeed *= -1f;
            }
            float spriteRightSide = _backgroundWidget.rightAnchor.absolute;
            var lerpRange = open ? 0f : 1f;
            while (true) {
                spriteRightSide = Mathf.Lerp(-width, 0, lerpRange);
                lerpRange += slideSpeed * Time.deltaTime;
                _backgroundWidget.rightAnchor.absolute = Mathf.RoundToInt(spriteRightSide);
                // && binds tighter than ||, so the loop stops once lerpRange reaches 1 while
                // opening, or drops to 0 or below while closing (speed negated above).
                if (open && lerpRange >= 1f || !open && lerpRange <= 0f) {
                    break;
                }
                yield return new WaitForEndOfFrame();
            }
            yield return null;
        }
    }
}
