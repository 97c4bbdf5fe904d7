/*
 * Plays voiceover clips through one persistent AudioSource, one request at a time. PlayVoiceover
 * either plays at once or, if audio is already playing, starts a fade-out and queues the request.
 * Update then lowers the volume each frame and, once the fade ends, stops the source and starts
 * the queued clip. PlayNextClip first checks per-language override assets; if the clip name is
 * listed there, a coroutine plays a sequence of clips instead. LoadClip resolves names to clips,
 * from Resources for the EN folder and from DownloadNSaveAudio for other folders, trying handheld
 * and side-specific variants in turn.
 */
using System.Collections;
using System.Collections.Generic;
using I2.Loc;
using LANRATIX.ACE.Core;
using LANRATIX.ACE.Core.PlatformSpecifics;
using LANRATIX.ACE.Core.Utils;
using UnityEngine;

namespace LANRATIX.ACE.Core.Sounds
{
    public class VoiceoverManager : BaseComponent
    {
        #region SINGLETON

        private static VoiceoverManager _instance;

        public static VoiceoverManager Get()
        {
            if (_destroying) return null;

            return _instance;
        }

        #endregion

        /// <summary>
        /// Empty when no clip is assigned; otherwise it is the name last passed to PlayNextClip,
        /// which can differ from the name of the loaded asset.
        /// </summary>
        public string CurrentClipName => _audioSource.clip == null ? "" : _currentClipName;

        public static bool IsInitialized => !_destroying && _instance != null;

        private const string desktopClipsPath = "Voiceovers/{0}/{1}";
        private const string mobileClipsPath = "Voiceovers/{0}/{1}.onTouch";
        private static bool _destroying;
        /// <summary>
        /// Static, so it is built once and shared by every instance. Maps a language name to that
        /// language's override asset.
        /// </summary>
        private static Dictionary<string, VoiceoverOverridesSO> _languageOverrides;

        private AudioSource _audioSource;
        /// <summary>
        /// Holds at most one pending request; a newer PlayVoiceover during a fade replaces it.
        /// </summary>
        private string _nextClipNameToPlay;
        private float _volumeToPlay;
        private bool _shouldLoopNextClip;
        private bool _nextAudioIsTranslated;

        [SerializeField]
        private float _fedeOutTime = 0.5f;

        private bool _fadingOut;
        private float _fadeOutVolumeDelta;
        private string _currentClipName;

        private bool _playingComplexAudio;
        private List<AudioClip> _currentComplexClip;

        protected override void Awake()
        {
            base.Awake();

            _destroying = false;

            if (_instance != null)
            {
                DestroyImmediate(gameObject);
                return;
            }

            _instance = this;
            _audioSource = gameObject.AddComponent<AudioSource>();

            SearchVoiceoversOverrides();
            DontDestroyOnLoad();
        }

        private void SearchVoiceoversOverrides()
        {
            // Rebuilt only when empty, so a later instance reuses the existing lookup.
            // Dictionary.Add throws if two assets share the same Language.
            if (_languageOverrides == null || _languageOverrides.Count == 0)
            {
                _languageOverrides = new Dictionary<string, VoiceoverOverridesSO>();
                var allOverrides = Resources.LoadAll<VoiceoverOverridesSO>("VoiceoversOverrides");

                if (allOverrides.Length != 0)
                {
                    foreach (var overrides in allOverrides)
                    {
                        _languageOverrides.Add(overrides.Language, overrides);
                    }

                    foreach (var languageOverride in _languageOverrides)
                    {
                        languageOverride.Value.BuildDictionary();
                    }
                }
            }
        }

        public void PlayVoiceover(string clipName, bool translated, float volume, bool loop)
        {
            if (_destroying) return;
            // Passing null to StopPlayingClip fades out whatever is playing, regardless of its
            // name.
            if (_audioSource.isPlaying)
            {
                StopPlayingClip(null);
                _nextClipNameToPlay = clipName;
                _volumeToPlay = volume;
                _shouldLoopNextClip = loop;
                _nextAudioIsTranslated = translated;
            }
            else
            {
                PlayNextClip(clipName, translated, volume, loop);
            }
        }

        public void StopPlayingClip(string clipName)
        {
            if (_destroying) return;
            // On handheld devices the current name may carry the .onTouch suffix, so both forms
            // are tried.
            if (PlatformInfo.IsHandHeld)
            {
                StopPlayingInternal(clipName + ".onTouch");
            }

            StopPlayingInternal(clipName);
        }

        private void StopPlayingInternal(string clipName)
        {
            if (_audioSource.clip == null) return;
            // A name that does not match the current clip leaves playback alone.
            if (clipName != null && !clipName.Equals(_currentClipName)) return;
            _fadingOut = true;
            // Sets the rate so that the current volume reaches zero in _fedeOutTime seconds: a
            // volume of 0.8 with 0.5 s gives 1.6 per second.
            _fadeOutVolumeDelta = _audioSource.volume / _fedeOutTime;
        }

        public string _getTranslationFolder(bool useDefault = true)
        {
            // PlayNextClip passes !translated, so untranslated requests always use EN and only
            // translated ones follow the current language. Languages not listed here also fall
            // back to EN.
            if (useDefault) return "EN";
            switch (LocalizationManager.CurrentLanguage)
            {
                case "English": return "EN";
                case "Spanish": return "ES";
                case "French": return "FR";
                case "Russian": return "RU";
                case "Latvian": return "LV";
                case "Hebrew": return "HE";
                case "German": return "GE";
                case "Chinese": return "HZ";
            }

            return "EN";
        }

        /// <summary>
        /// Returns the full length of the single clip, or the summed lengths of the sequence clips,
        /// without subtracting time already played. Outside a sequence it expects a clip to be
        /// assigned; CurrentClipWasLoaded reports whether one is.
        /// </summary>
        public float CurrentClipTimeLeft()
        {
            if (_playingComplexAudio)
            {
                var time = 0f;
                foreach (var p in _currentComplexClip)
                {
                    if (p != null) time += p.length;
                }

                return time;
            }

            return _audioSource.clip.length;
        }

        protected override void Update()
        {
            base.Update();

            if (_destroying) return;
            if (!_fadingOut) return;

            _audioSource.volume -= Time.deltaTime * _fadeOutVolumeDelta;
            // The fade also ends when the clip finishes on its own. StopAllCoroutines ends any
            // running clip sequence, and clearing _playingComplexAudio keeps that sequence from
            // going on.
            if (!_audioSource.isPlaying || _audioSource.volume <= 0)
            {
                _audioSource.Stop();
                _playingComplexAudio = false;
                StopAllCoroutines();
                _fadingOut = false;
            }

            // The queued clip starts in the same frame the fade finishes. Clearing the name
            // afterwards prevents it from being played again.
            if (!_fadingOut)
            {
                if (HasClipToPlay())
                {
                    PlayNextClip(_nextClipNameToPlay, _nextAudioIsTranslated, _volumeToPlay, _shouldLoopNextClip);
                    _nextClipNameToPlay = null;
                }
            }
        }

        protected override void OnApplicationQuit()
        {
            base.OnApplicationQuit();
            _destroying = true;
        }

        private bool HasClipToPlay()
        {
            return _nextClipNameToPlay != null;
        }

        private void PlayNextClip(string currentClipName, bool translated, float volume, bool loop)
        {
            _currentClipName = currentClipName;

            // Overrides are keyed first by the localization manager's current language name, then
            // by the requested clip name, including any .onTouch suffix.
            if (_languageOverrides.TryGetValue(LocalizationManager.CurrentLanguage, out VoiceoverOverridesSO overridesSo))
            {
                if (overridesSo.OverridesDictionary.TryGetValue(currentClipName, out List<string> overridenClipNames))
                {
                    _playingComplexAudio = true;
                    StartCoroutine(PlayClipsSequence(overridenClipNames, translated, volume, loop));
                }
            }

            // When a sequence has started, the single-clip path below is skipped.
            if (_playingComplexAudio)
                return;

            // The suffix is stripped because LoadClip adds it back on handheld devices.
            var desktopClipName = currentClipName.Replace(".onTouch", "");
            var folder = _getTranslationFolder(!translated);
            var clip = LoadClip(PlatformInfo.IsHandHeld, folder, desktopClipName);
            _audioSource.clip = clip;
            _audioSource.volume = volume;
            _audioSource.loop = loop;
            _audioSource.Play();
        }

        private IEnumerator PlayClipsSequence(List<string> clipsNames, bool translated, float volume, bool loop)
        {
            if (_currentComplexClip == null)
            {
                _currentComplexClip = new List<AudioClip>();
            }
            _currentComplexClip.Clear();
            var folder = _getTranslationFolder(!translated);
            var tempClips = new List<AudioClip>();
            foreach (var clipName in clipsNames)
            {
                _currentComplexClip.Add(LoadClip(PlatformInfo.IsHandHeld, folder, clipName));
                tempClips.Add(LoadClip(PlatformInfo.IsHandHeld, folder, clipName));
            }

            _audioSource.volume = volume;
            _audioSource.loop = false;
            // With no loadable clip the loop body never yields, so looping would spin forever
            // within one frame; looping is turned off instead.
            if (!tempClips.Exists(c => c != null))
                loop = false;

            // Plays the list once, then repeats it while loop holds. It stops between clips as
            // soon as _playingComplexAudio is cleared. Null entries are assigned and played but
            // skipped without waiting.
            for (var firstTimeSequence = true; (firstTimeSequence || loop) && _playingComplexAudio; firstTimeSequence = false)
            {
                foreach (var clip in tempClips)
                {
                    if (!_playingComplexAudio) break;
                    _audioSource.clip = clip;
                    _audioSource.Play();
                    if (clip != null)
                    {
                        yield return new WaitForSeconds(clip.length);
                    }
                }
            }

            _playingComplexAudio = false;
        }

        public bool CurrentClipWasLoaded()
        {
            return _audioSource.clip != null;
        }

        private AudioClip LoadClip(bool isMobileApp, string folder, string currentClipName)
        {
            AudioClip clip;
            // For non-EN folders on a handheld device, name plus .onTouch is tried first, then the
            // plain name, then, if the name contains _Left or _Right, the name with those removed.
            // For example, Intro_Left tries Intro_Left.onTouch, then Intro_Left, then Intro. A
            // warning is logged and null is returned when the last attempt fails.
            if (folder != "EN")
            {
                if (isMobileApp)
                {
                    currentClipName = currentClipName + ".onTouch";
                }

                clip = DownloadNSaveAudio.GetClip(currentClipName);

                if (clip == null)
                {
                    if (isMobileApp)
                    {
                        currentClipName = currentClipName.Replace(".onTouch", "");
                        clip = DownloadNSaveAudio.GetClip(currentClipName);
                    }

                    if (clip == null)
                    {
                        if (currentClipName.Contains("_Left") || currentClipName.Contains("_Right"))
                        {
                            currentClipName = currentClipName.Replace("_Right", "");
                            currentClipName = currentClipName.Replace("_Left", "");
                            clip = DownloadNSaveAudio.GetClip(currentClipName);
                            if (clip == null)
                            {
                                DebugX.LogWarning(string.Format("Clip {0} not loaded", currentClipName));
                            }
                        }
                        else
                        {
                            DebugX.LogWarning(string.Format("Clip {0} not loaded", currentClipName));
                        }
                    }
                }

                return clip;
            }
            else
            {
                string path;
                // For EN on a handheld device, Voiceovers/EN/{name}.onTouch is used if it loads,
                // otherwise Voiceovers/EN/{name}. The chosen path is then loaded again below.
                if (isMobileApp)
                {
                    path = string.Format(mobileClipsPath, folder, currentClipName);
                    if (Resources.Load<AudioClip>(path) == null)
                    {
                        path = string.Format(desktopClipsPath, folder, currentClipName);
                    }
                }
                else
                {
                    path = string.Format(desktopClipsPath, folder, currentClipName);
                }

                Debug.Log(path);

                clip = Resources.Load<AudioClip>(path);
                if (clip == null)
                {
                    DebugX.LogWarning(string.Format("Clip {0} not loaded", path));
                }

                return clip;
            }
        }
    }
}
