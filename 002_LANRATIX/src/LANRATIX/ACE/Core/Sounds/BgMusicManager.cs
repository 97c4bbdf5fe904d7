/*
 * Keeps a single persistent background music player that crossfades between clips on a
 * DoubleAudioSource. The first instance to wake becomes the static instance, and later copies
 * destroy themselves. After OnApplicationQuit, Get returns null and the play and stop methods
 * return immediately. Stopping is a crossfade to a null clip at zero volume, and it is skipped
 * when the user context turns background music off.
 */
using LANRATIX.ACE.Core;
using LANRATIX.ACE.Core.PlatformSpecifics;
using UnityEngine;

namespace LANRATIX.ACE.Core.Sounds
{
    public class BgMusicManager : BaseComponent
    {
        private static BgMusicManager _instance;
        private DoubleAudioSource _doubleAudioSource;

        [SerializeField]
        private float _defaultCrossfadeTime = 3;

        private static bool _destroying;

        public static BgMusicManager Get()
        {
            if (_destroying) return null;

            return _instance;
        }

        public static bool IsInitialized => !_destroying && _instance != null;


        protected override void Awake()
        {
            base.Awake();

            _destroying = false;

            // Duplicate managers are destroyed at once, so the first one and its audio source keep
            // playing across scene loads.
            if (_instance != null)
            {
                DestroyImmediate(gameObject);
                return;
            }

            _instance = this;
            _doubleAudioSource = GetComponent<DoubleAudioSource>();
            // Reuses a DoubleAudioSource already on the object, or adds one.
            if (_doubleAudioSource == null) _doubleAudioSource = gameObject.AddComponent<DoubleAudioSource>();

            DontDestroyOnLoad();
        }

        public void PlayNewMusic(AudioClip audioClip, float volume, bool loop = true)
        {
            if (_destroying) return;
            if (Context.Get().PlayBackGroundMusic)
            {
                _doubleAudioSource.CrossFade(audioClip, volume, _defaultCrossfadeTime, loop);
            }
        }

        public void StopPlayingMusic()
        {
            if (_destroying) return;
            // Goes through the PlayBackGroundMusic check as well, so nothing is faded while music
            // is turned off.
            PlayNewMusic(null, 0, true);
        }

        public void StopPlayingClip(AudioClip audioClip)
        {
            if (_destroying) return;
            // Only stops if the given clip is the one playing, so disabling one spec does not cut
            // a track started by another.
            if (_doubleAudioSource.IsPlayingClip(audioClip))
            {
                PlayNewMusic(null, 0, true);
            }
        }

        protected override void OnApplicationQuit()
        {
            base.OnApplicationQuit();
            _destroying = true;
        }
    }
}
