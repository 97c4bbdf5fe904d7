/*
 * Shows a dialog made of child UI widgets one at a time and fades each one in and out with alpha
 * tweens. Awake collects the frames, and ResetSequence hides them all and gives each a 0-to-1
 * tween. GoNext and GoBack move a shared frame index that starts at -1: each closes the current
 * frame and opens the next one, and GoNext is rate limited by a countdown. Opening a frame raises
 * OnFrameEntered. Stepping past the last frame enables the configured behaviours and raises
 * OnSequenceFinished.
 */
using System.Collections;
using RALNOFEN.Utility;
using Com.LuisPedroFonseca.ProCamera2D;
using AlriDex.Adapters;
using AlriDex.Utils;
using JetBrains.Annotations;
using LANRATIX.ACE.Core;
using LANRATIX.ACE.Core.PlatformSpecifics;
using LANRATIX.ACE.Core.Utils;
using UnityEngine;
using System.Linq;
using I2.Loc;

namespace LANRATIX.ACE.UI
{
    public class DialogSequence : BaseComponent
    {
        public delegate void FrameEntered(Component frame, int frameIndex);
        public event FrameEntered OnFrameEntered;

		public delegate void SequenceFinished(DialogSequence sequence);
        public event SequenceFinished OnSequenceFinished;

        public float defaultAlphaTweenDuration = 1.0f;
		public float defaultAlphaTweenDelay;
		[SerializeField] private float _DelayAfterNext = 1.0f;
		/// <summary>
		/// Countdown of _DelayAfterNext seconds that GoNext uses to drop calls that arrive too soon
		/// after the last accepted one.
		/// </summary>
		private CountDown _delayCounter;
        [SerializeField] private Behaviour[] _activateOnFinish;
        
        private UIWidget[] _frames;
        /// <summary>
        /// Index of the frame on screen; -1 means no frame has been opened since the last reset.
        /// </summary>
        private int _currentFrame;

        protected override void Awake() {
            base.Awake();
            _currentFrame = -1;
            // Only direct children count, in hierarchy order, and inactive ones are included. On
            // handhelds every child is kept. On desktop, a child with a TutorialSequenceFrame is
            // kept only if its ExecuteOnDesktop is set.
            _frames = GetComponentsInChildren<Transform>(true)
                .ToList()
                .Where(trans => trans.parent == transform)
                .Where(trans => PlatformInfo.IsHandHeld || (trans.GetComponent<TutorialSequenceFrame>() != null
                                                  ? trans.GetComponent<TutorialSequenceFrame>().ExecuteOnDesktop
                                                  : true))
                .Select(trans => trans.GetComponent<UIWidget>())
                .ToArray();
            // ResetSequence needs _frames, so it has to run after the query.
            ResetSequence();
			_delayCounter = new CountDown(_DelayAfterNext, new UnityTimeProvider());
        }

        [UsedImplicitly]
        public void ResetSequence() {
			foreach (var widget in _frames) {
				widget.alpha = 0f;
				// Reuses the first existing TweenAlpha so repeated resets add no extra tweens;
				// only that first tween is configured here.
				var tweens = widget.GetComponents<TweenAlpha>();
				var tween = tweens.Length == 0
					? widget.gameObject.AddComponent<TweenAlpha>()
					: tweens[0];
				tween.duration = defaultAlphaTweenDuration;
				tween.delay = defaultAlphaTweenDelay;
				tween.from = 0f;
				tween.to = 1f;
				tween.ignoreTimeScale = false;

				widget.gameObject.SetActive(false);
			}

			_currentFrame = -1;
        }

        [UsedImplicitlyAttribute]
		public void GoNext()
		{
			// With _DelayAfterNext 1: the first call starts the counter and advances. A call 0.4 s
			// later returns early. A call at 1.2 s restarts the counter and advances.
			if (_delayCounter.Started())
			{
				if (_delayCounter.Finished())
				{
					// Restart the counter
					_delayCounter.Reset();
					_delayCounter.Start();
				}
				else
				{
					// Ignore, not enough time has elapsed
					return;
				}
			}
			else
			{
				_delayCounter.Start();
			}

			if (_currentFrame >= 0)
			{
				CloseFrame (_currentFrame);
			}
			
			_currentFrame++;

			if (_currentFrame < _frames.Length) {
				OpenFrame(_currentFrame);
			} else {
                // With 3 frames, the fourth accepted GoNext closes frame 2, leaves the index at 2
                // rather than 3, and finishes the sequence.
                _currentFrame = _frames.Length - 1;
			    _Finished();
            }
        }

        /// <summary>
        /// Shows the frame at the current index again, clamping the index to the last frame first.
        /// </summary>
        public void ReopenCurrentFrame()
        {
            if (_currentFrame >= _frames.Length)
            {
                _currentFrame = _frames.Length - 1;
            }
            OpenFrame(_currentFrame);
        }

        [UsedImplicitly]
		public void GoBack() {
			if (_currentFrame < _frames.Length)
			{
				CloseFrame (_currentFrame);
			}

			_currentFrame--;

			// Going back from frame 0 sets the index to 0 and opens no frame.
			if (_currentFrame > -1) {
				OpenFrame (_currentFrame);
			} else {
                _currentFrame = 0;
            }
        }

        /// <summary>
        /// Closes the current frame without moving the index, so ReopenCurrentFrame can show it
        /// again.
        /// </summary>
        public void Hide() {
			if (_currentFrame < _frames.Length && _currentFrame >= 0) {
				CloseFrame (_currentFrame);
            }
        }

        private void _Finished() {
            // Behaviours are enabled before listeners are notified, so listeners already see them
            // active.
            foreach (var comp in _activateOnFinish) {
                comp.enabled = true;
            }

            if (OnSequenceFinished != null) {
                OnSequenceFinished(this);
            }
        }

        /// <summary>
        /// Resets a TutorialSequenceFrame's own sequence and plays every alpha tween in reverse. It
        /// then deactivates the frame, and the coroutine deactivates it again once the first
        /// tween's duration has passed.
        /// </summary>
        private void CloseFrame(int frameIndex) {
            var frame = _frames[frameIndex];
            
            var seqFrame = frame.GetComponent<TutorialSequenceFrame>();
            if (seqFrame != null) {
                seqFrame.ResetSequence();
            }

            foreach (TweenAlpha tween in frame.GetComponents<TweenAlpha> ()) {
                tween.PlayReverse();
            }
			var tweenAlpha = frame.GetComponent<TweenAlpha>();
			frame.gameObject.SetActive(false);

			StartCoroutine(SetActiveWithDelay(frame.gameObject, false, tweenAlpha.duration));
        }
		
		// Waits for seconds and sets the game object's active state
		private IEnumerator SetActiveWithDelay(GameObject gameObject, bool active, float delay) {
			yield return new WaitForSeconds(delay);
			gameObject.SetActive(active);
		}

        private void OpenFrame(int frameIndex) {

            var frame = _frames[frameIndex];
            // The frame is activated before its tweens are played, because components on an
            // inactive object do not update. OnFrameEntered fires last, so listeners such as
            // SequenceButton react to a frame that is already entering.
            frame.gameObject.SetActive(true);
            ISequenceFrame seqFrame = frame.GetComponent<ISequenceFrame>();
            if (seqFrame != null) {
                seqFrame.EnterOnSequence (frameIndex);
            }
            
            foreach (TweenAlpha tween in frame.GetComponents<TweenAlpha>()) {
                tween.PlayForward();
            }

            if (OnFrameEntered != null) {
                OnFrameEntered(frame, frameIndex);
            }
        }
    }
}
