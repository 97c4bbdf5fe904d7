using UnityEngine;

namespace LANRATIX.ACE.Core.Sounds
{
    /// <summary>
    /// Two audio sources on one object, to cross-fade from the clip playing to the next one: the new clip fades in on
    /// one source while the old one fades out on the other.
    /// </summary>
    public class DoubleAudioSource : BaseComponent
    {
        private AudioSource _front;
        private AudioSource _back;
        private float _frontVolume;
        private float _backStartVolume;
        private float _fadeTime;
        private float _fadeElapsed;
        private bool _fading;

        protected override void Awake()
        {
            base.Awake();
            CreateSources();
        }

        /// <summary>
        /// Fades in <paramref name="clip"/> (null: silence) to <paramref name="volume"/> over
        /// <paramref name="fadeTime"/> seconds while the clip playing now fades out.
        /// </summary>
        public void CrossFade(AudioClip clip, float volume, float fadeTime, bool loop)
        {
            CreateSources();

            if (clip != null && _front.clip == clip && _front.isPlaying)
            {
                _front.loop = loop;
                _frontVolume = volume;
                if (!_fading)
                {
                    _front.volume = volume;
                }

                return;
            }

            AudioSource previous = _front;
            _front = _back;
            _back = previous;

            _backStartVolume = _back.volume;
            _frontVolume = volume;
            _front.Stop();
            _front.clip = clip;
            _front.loop = loop;
            _front.volume = 0f;
            if (clip != null)
            {
                _front.Play();
            }

            _fadeTime = fadeTime;
            _fadeElapsed = 0f;
            _fading = true;
            UpdateFade(0f);
        }

        public bool IsPlayingClip(AudioClip clip)
        {
            return _front != null && clip != null && _front.clip == clip && _front.isPlaying;
        }

        protected override void Update()
        {
            base.Update();
            if (_fading)
            {
                UpdateFade(Time.unscaledDeltaTime);
            }
        }

        private void UpdateFade(float deltaTime)
        {
            _fadeElapsed += deltaTime;
            float progress = _fadeTime > 0f ? Mathf.Clamp01(_fadeElapsed / _fadeTime) : 1f;
            _front.volume = _frontVolume * progress;
            _back.volume = _backStartVolume * (1f - progress);
            if (progress >= 1f)
            {
                _back.Stop();
                _back.clip = null;
                _fading = false;
            }
        }

        private void CreateSources()
        {
            if (_front != null)
            {
                return;
            }

            _front = gameObject.AddComponent<AudioSource>();
            _back = gameObject.AddComponent<AudioSource>();
            _front.playOnAwake = false;
            _back.playOnAwake = false;
        }
    }
}
