/*
 * A next or back button for a DialogSequence. SetSequence subscribes it to OnFrameEntered. Each
 * entered frame then decides, through its ISequenceFrame, whether the button fades in and is
 * enabled after a delay, or fades out and is disabled. Releasing the button calls GoNext or GoBack
 * and disables it. For a next button, a leftward horizontal dash does the same. The handle of the
 * pending enable coroutine lets Hide cancel it.
 */
using System;
using System.Collections;
using Com.LuisPedroFonseca.ProCamera2D;
using LANRATIX.ACE.Core;
using LANRATIX.ACE.Core.Utils;
using UnityEngine;
using UnityEngine.SceneManagement;
using I2.Loc;

namespace LANRATIX.ACE.UI
{
    [RequireComponent(typeof(UIWidget))]
    public class SequenceButton : BasicButton
    {
        [SerializeField] private Color _normalColor = Color.white;
        [SerializeField] private Color _pressedColor = Color.grey;
        [SerializeField] private Color _disabledColor = Color.clear;
        [SerializeField] private float _transitionDuration = 0.5f;
        //param to activate the button only after activation delay
        [SerializeField] private float _activationDelay = 2f;
        [SerializeField] private bool _isNextButton = true;
        
        private DialogSequence _sequence;
        /// <summary>
        /// Delay for the next _Enable run: _activationDelay, unless the frame gives a non-negative
        /// NextButtonWait.
        /// </summary>
        private float _actualActivationDelay;
        private UIWidget _foregroundWidget;
        private UIWidget _backgroundWidget;
        private UITweener _backgroundTween;
        /// <summary>
        /// Kept so that Hide can stop a pending enable before it fires.
        /// </summary>
        private Coroutine _enableRoutine;

        public DialogSequence GetSequence()
        {
            return _sequence;
        }

        /// <summary>
        /// Unsubscribes from the previous sequence first, so switching sequences does not leave
        /// this button reacting to both.
        /// </summary>
        public void SetSequence(DialogSequence sequence)
        {
            if (_sequence != null)
            {
                _sequence.OnFrameEntered -= SequenceOnFrameEntered;
            }
            _sequence = sequence;
            _sequence.OnFrameEntered += SequenceOnFrameEntered;
        }

        public void Show() {
            _backgroundTween.PlayForward();
        }

        public void Hide(bool immediately)
        {
            if (immediately)
            {
                // A duration of 0 makes the change to the disabled color instant, and the
                // background is blanked directly instead of tweened.
                duration = 0f;
                _backgroundWidget.alpha = 0f;
            }
            else
            {
                _backgroundTween.PlayReverse();
            }
            // Stopping the pending enable keeps a hidden button from becoming enabled once its
            // delay runs out.
            if (_enableRoutine != null)
            {
                StopCoroutine(_enableRoutine);
                _enableRoutine = null;
            }
            SetEnabled(false);
        }

        #region Unity Messages

        protected override void Awake() {
            base.Awake();
            // Hover uses the normal color, so hovering causes no visible change. The color
            // transitions target the Foreground child, while Background fades through its own
            // tween.
            hover = _normalColor;
            defaultColor = _normalColor;
            pressed = _pressedColor;
            disabledColor = _disabledColor;
            var foreground = transform.Find("Foreground");
            _foregroundWidget = foreground.GetComponent<UIWidget>();

            var background = transform.Find("Background");
            _backgroundWidget = background.GetComponent<UIWidget>();
            _backgroundTween = background.GetComponent<UITweener>();
            
            tweenTarget = foreground.gameObject;
            // The button starts hidden and disabled until a frame enters.
            Hide(true);
        }

        protected override void Start()
        {
            base.Start();
            
            // Unsubscribed in OnDestroy if the helper still exists.
            TouchInputHelper.Inst.OnDash += CheckDash;
        }

        protected override void OnDestroy()
        {
            if (_sequence != null)
            {
                _sequence.OnFrameEntered -= SequenceOnFrameEntered;
            }

            if (TouchInputHelper.Inst != null)
            {
                TouchInputHelper.Inst.OnDash -= CheckDash;
            }

            base.OnDestroy();
        }

        #endregion Unity Messages

        private void CheckDash(Vector2 direction)
        {
            // Any exception while reading this object's state is logged as a warning, and the dash
            // is ignored.
            try
            {
                if (!gameObject.activeInHierarchy || 
                    !IsEnabled)
                {
                    return;
                }
            }
            catch (Exception e)
            {
                Debug.LogWarning(
                    "Exception in ACE SequenceButton.CheckDash(Vector2) method. " +
                    "The game object that the script is attached to has been destroyed. " +
                    "It is unclear why this issue persists. " +
                    "Best guess at the moment is the TouchInputHandler.OnDash delegate is not being unsubscribed properly, " +
                    "but the exact problem cannot be determined.\n\n" +
                    "Message: " + e.Message + "\n\n" +
                    "Stack Trace: " + e.StackTrace
                );
                return;
            }

            // Only next buttons react, and only to a dash with negative x and y approximately 0.
            // For example, (-1, 0) advances, while (-1, 0.2) and (1, 0) are ignored. Each accepted
            // dash is reported to analytics with the button name and the active scene name.
            if (_isNextButton && direction.x < 0 && Mathf.Approximately(direction.y, 0))
            {
                Execute();
                AnalyticsManager.Get().DashUsed(name, SceneManager.GetActiveScene().name);
            }
        }

        /// <summary>
        /// A frame without an ISequenceFrame shows both kinds of button.
        /// </summary>
        private void SequenceOnFrameEntered(Component frame, int frameIndex) {
            var seqFrame = frame.GetComponent<ISequenceFrame> ();
            if (_isNextButton) {
                if (seqFrame == null || seqFrame.ShowNextButton ) {
                    ShowButton(seqFrame);
                } else {
                    Hide (false);
                }
            } else {
                if (seqFrame == null || seqFrame.ShowBackButton ) {
                    ShowButton(seqFrame);
                } else {
                    Hide (false);
                }
            }
        }

        private void ShowButton(ISequenceFrame seqFrame) {
            _actualActivationDelay = _activationDelay;
            // On a frame with NextButtonWait 3, the button enables after 3 s. With -1 it keeps
            // _activationDelay, which defaults to 2 s. The same wait applies to back buttons.
            if (seqFrame == null || seqFrame.ShowNextButton || seqFrame.ShowBackButton) {
                Show();
                if (seqFrame != null) {
                    if ((_isNextButton && !seqFrame.ShowNextButton) || (!_isNextButton && !seqFrame.ShowBackButton)) {
                        return;
                    }

                    var delay = seqFrame.NextButtonWait;
                    if (delay >= 0) {
                        _actualActivationDelay = delay;
                    }
                }
                _enableRoutine = StartCoroutine (_Enable ());
            } 
        }
            
        /// <summary>
        /// The enable fades over _transitionDuration. Afterwards duration drops to 0.1, so later
        /// pressed and normal color changes are quick.
        /// </summary>
        private IEnumerator _Enable() {
            yield return new WaitForSeconds(_actualActivationDelay);
            duration = _transitionDuration;
            Enable();
            
            yield return new WaitForSeconds(_transitionDuration);
            //reset duration to a small value
            duration = 0.1f;
        }

        protected override void OnPress(bool isPressed) {
            // Presses are ignored while the button is disabled, so the sequence cannot be stepped
            // during the activation delay.
            if (!IsEnabled) {
                return;
            }

            base.OnPress (isPressed);

            
            // Steps the sequence on release only.
            if (isPressed) {
                return;
            }

            Execute ();
        }

        private void Execute() {

            if (_isNextButton) {
                _sequence.GoNext();

            }  else {
                _sequence.GoBack();
            }

            // Stepping has already entered the new frame and started its delayed enable, so the
            // button is disabled now and re-enabled after that delay.
            Disable();
        }
    }
}
