/*
 * Shows a short answer-feedback signal at a fixation point: SendFeedback picks a sprite name and
 * an audio clip for the answer result, then a coroutine plays the clip, shows the sprite for the
 * given number of seconds and hides it again. Awake must run first, because it fetches the sprite,
 * hides it and adds the audio source that both paths use. SetVisible changes only the sprite's
 * alpha, so the sprite name stays whatever the last feedback set.
 */
using LANRATIX.ACE.Games.Common;
using UnityEngine;

namespace LANRATIX.ACE.Games {
    [RequireComponent(typeof(UISprite))]
    public class FixationSpriteComp : LANRATIX.ACE.Core.BaseComponent, IFixationController {
        // Fixation point sprites.
        [SerializeField]
        private string _correctSprite = "check-feedback";
        [SerializeField]
        private string _unansweredSprite = "circle-feedback";
        [SerializeField]
        private string _incorrectSprite = "ex-feedback";

        [SerializeField]
        private AudioClip _correctAudioClip;
        [SerializeField]
        private AudioClip _unansweredAudioClip;
        [SerializeField]
        private AudioClip _incorrectAudioClip;
        [SerializeField]
        private float _audioVolume = 0.7f;

        public string CorrectSprite { get { return _correctSprite; } private set { _correctSprite = value; } }
        public string UnansweredSprite { get { return _unansweredSprite; } private set { _unansweredSprite = value; } }
        public string IncorrectSprite { get { return _incorrectSprite; } private set { _incorrectSprite = value; } }

        AudioSource _audioSource;

        UISprite _uiSprite;

        /// <summary>
        /// The sprite starts hidden (alpha 0) and appears only during feedback or after
        /// SetVisible(true). The volume is copied into the added AudioSource here, so changing
        /// _audioVolume after Awake does not affect playback.
        /// </summary>
        protected override void Awake() {
            base.Awake();

            _uiSprite = GetComponent<UISprite>();
            _uiSprite.alpha = 0f;

            _audioSource = gameObject.AddComponent<AudioSource>();
            _audioSource.volume = _audioVolume;
            _audioSource.loop = false;
            _audioSource.playOnAwake = false;
        }

        /// <summary>
        /// LateAnswer shows the unanswered sprite, while Wrong and Unanswered share the incorrect
        /// sprite and clip; any other enum value throws before anything is shown or played.
        /// </summary>
        public void SendFeedback(GenericGame.AnswerResult result, float duration = 0.4f) {
            string sprite;
            AudioClip audioClip;
            switch (result) {
                case GenericGame.AnswerResult.Correct:
                    sprite = CorrectSprite;
                    audioClip = _correctAudioClip;
                    break;
                case GenericGame.AnswerResult.LateAnswer:
                    sprite = UnansweredSprite;
                    audioClip = _unansweredAudioClip;
                    break;
                case GenericGame.AnswerResult.Wrong:
                case GenericGame.AnswerResult.Unanswered:
                    sprite = IncorrectSprite;
                    audioClip = _incorrectAudioClip;
                    break;
                default:
                    throw new System.ArgumentOutOfRangeException();
            }
            StartCoroutine(_SendFeedback(sprite, audioClip, duration));
        }

        public void SetVisible(bool visible) {
            _uiSprite.alpha = visible ? 1 : 0;
        }

        /// <summary>
        /// With the default duration the sprite stays at full alpha for 0.4 seconds of scaled game
        /// time, since WaitForSeconds follows Time.timeScale, before it is hidden; the clip plays
        /// on by itself.
        /// </summary>
        System.Collections.IEnumerator _SendFeedback(string signal, AudioClip clip, float duration) {
            _audioSource.clip = clip;
            _audioSource.Play();

            _uiSprite.spriteName = signal;
            _uiSprite.alpha = 1f;

            yield return new WaitForSeconds(duration);

            _uiSprite.alpha = 0f;
        }
    }
}
