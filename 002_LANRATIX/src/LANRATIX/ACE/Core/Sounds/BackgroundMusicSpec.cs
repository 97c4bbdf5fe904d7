/*
 * Lets a scene object request its own background track from the shared BgMusicManager, with a
 * configured clip, volume and loop flag. Enabling starts a coroutine that waits for the manager to
 * exist and then plays. Disabling asks the manager to stop, which only takes effect if this clip
 * is the one playing.
 */
using System.Collections;
using UnityEngine;

namespace LANRATIX.ACE.Core.Sounds
{
    public class BackgroundMusicSpec : BaseComponent
    {
        [SerializeField]
        private AudioClip _audioClip;

        [SerializeField]
        private bool _playOnEnable = true;

        [SerializeField]
        private bool _stopOnDisable = true;

        [SerializeField]
        private bool _loop = true;

        [SerializeField]
        private float _volume = 1f;

        public void Play()
        {
            BgMusicManager.Get().PlayNewMusic(_audioClip, _volume, _loop);
        }

        public void Stop()
        {
            BgMusicManager.Get().StopPlayingClip(_audioClip);
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (_playOnEnable) StartCoroutine(_waitForManagerAndPlay());
        }

        IEnumerator _waitForManagerAndPlay()
        {
            // Waits frame by frame, so a spec enabled before the manager wakes still starts its
            // music once the manager exists.
            yield return new WaitUntil(() => BgMusicManager.IsInitialized);
            Play();
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            // Guarded because Get returns null once the application is quitting, and the instance
            // is null before a manager has woken.
            if (_stopOnDisable && BgMusicManager.IsInitialized) Stop();
        }
    }
}
