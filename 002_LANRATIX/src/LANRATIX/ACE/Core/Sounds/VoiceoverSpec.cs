/*
 * Plays a named voiceover, or an ordered list of clips, through VoiceoverManager and reports
 * progress through Status. Enabling the component waits for the manager to initialise and then
 * calls Play. Play may rewrite the clip name for touch devices and starts PlayCoroutine, which
 * first waits for any listed external specs to finish. Status is NotStarted on Awake and on
 * disable, Playing on Play, and Finished when the clip or sequence ends or fails to load; other
 * specs waiting on this one poll that value.
 */
using System.Collections;
using System.Collections.Generic;
using LANRATIX.ACE.Core.PlatformSpecifics;
using UnityEngine;

namespace LANRATIX.ACE.Core.Sounds {
	/// <summary>
	/// Override keys for handheld devices
	/// </summary>
	[System.Serializable]
	public class VoiceoverOverride {
		public string OriginalKey;
		public bool sameOnTouch;
		public List<string> KeyList;
	}
	
	public class VoiceoverSpec : BaseComponent {

		public enum Hand {
			Right = 0,
			Left
		}
		
		[SerializeField] private bool _playOnEnable = true;
		[SerializeField] private bool _stopOnDisable = false;
		
		[SerializeField] private bool _translated = true;
		[SerializeField] private bool _basedOnLocalize = false;
		
		[SerializeField] private bool _loop = false;

		[SerializeField] protected string _audioClipName;
		
		[SerializeField] private float _volume = 1.0f;

		[SerializeField, Tooltip("Wait for external VoiceoversSpecs to be reproduced. Reproduce AudioClipName at the end.")]
		private VoiceoverSpec[] _waitForExternals;

		[Header("Complex voiceovers"), SerializeField,
		Tooltip("This clips will be played in order and did not reproduce AudioClipName at the end.")] private AudioClipConfig[] _audioClips = null;
	
		public VoiceoverStatus Status { get; private set; }

		private bool _useTouch = false;
		private Hand _dominantHand = Hand.Right;
		
		public string AudioClipName {
			get => _audioClipName;
			set => _audioClipName = value;
		}

		protected override void Awake() {
			base.Awake();
			Status = VoiceoverStatus.NotStarted;
		}

		public virtual void Play() {
			Status = VoiceoverStatus.Playing;
			
			if (_basedOnLocalize) {
				_audioClipName = GetComponent<I2.Loc.Localize>().Term;
			}

			// Handheld devices use the ".onTouch" variant, so "Intro" becomes "Intro.onTouch". The
			// Contains check stops a repeated Play from appending it twice, and an empty name is
			// left as it is.
			if (PlatformInfo.IsHandHeld && !_audioClipName.Contains(".onTouch") && _audioClipName != "" ) {
				_audioClipName += ".onTouch";
			}
			StartCoroutine(PlayCoroutine());
		}

		private IEnumerator PlayCoroutine() {
			// Wait for externals
			if (_waitForExternals != null && _waitForExternals.Length > 0) {
				// Externals are awaited in array order; one that never reaches Finished keeps this
				// voiceover waiting.
				foreach (VoiceoverSpec voiceover in _waitForExternals) {
					yield return new WaitUntil(() => voiceover.Status == VoiceoverStatus.Finished);
				}
			}


			float currentClipLength;

			// A configured clip list replaces the single clip entirely; the sequence sets Finished
			// itself.
			if (_audioClips != null && _audioClips.Length > 0) {
				Configure(PlatformInfo.IsHandHeld,
					Context.Get().CurrentUser.IsLeftHanded ? Hand.Left : Hand.Right);
				
				StartCoroutine(PlayClipsSequence());
				yield break;
			}

			VoiceoverManager.Get().PlayVoiceover(_audioClipName != "" && _audioClipName != null ? _audioClipName : "", _translated, _volume, _loop);

			if (!VoiceoverManager.Get().CurrentClipWasLoaded())
			{
				DebugX.Log("Voiceover not loaded: " + _audioClipName);
				Status = VoiceoverStatus.Finished;
				yield break;
			}
			DebugX.Log("Voiceover loaded: " + _audioClipName);
			// Waits until the manager reports this clip as current, so the remaining time read
			// next belongs to it.
			yield return new WaitWhile(delegate {
				return !_audioClipName.Equals(VoiceoverManager.Get().CurrentClipName); 
			});
			currentClipLength = VoiceoverManager.Get().CurrentClipTimeLeft();
			yield return new WaitForSeconds(currentClipLength);
			Status = VoiceoverStatus.Finished;
		}

		public void Stop() {
			VoiceoverManager.Get().StopPlayingClip(_audioClipName);
		}

		private void Configure(bool touch = false, Hand dominantHand = Hand.Right) {
			_useTouch = touch;
			_dominantHand = dominantHand;
		}

		public void SetVoiceovers(AudioClipConfig[] audioClips) {
			_audioClips = audioClips;
		}
		
		protected override void OnEnable() {
			base.OnEnable();

			if (_playOnEnable) {
				StartCoroutine(_waitForManagerAndPlay());
			}
		}
		
		protected override void OnDisable() {
			base.OnDisable();
			if (_stopOnDisable && VoiceoverManager.IsInitialized) {
				Stop();
			}
			// Resetting here lets a re-enable play again and lets waiting specs see this one as
			// not finished.
			Status = VoiceoverStatus.NotStarted;
		}

		private IEnumerator PlayClipsSequence() {
			foreach (AudioClipConfig clipConfig in _audioClips) {
				var clipName = clipConfig.Key;
				if (PlatformInfo.IsHandHeld && !clipName.Contains(".onTouch")) {
					clipName += ".onTouch";
				}

				// The side suffix is always considered on desktop, but on handheld only when the
				// clip has a touch side version. For example, key "Grab" on a handheld device,
				// with hasSideVersionInTouch and hasSideVersion set, withDominant false and a
				// left-handed user, gives "Grab.onTouch_Right", the non-dominant side.
				if (!PlatformInfo.IsHandHeld || clipConfig.hasSideVersionInTouch) {
					clipName += clipConfig.hasSideVersion
						? (clipConfig.withDominant ? (_dominantHand == Hand.Right ? "_Right" : "_Left") :
						(_dominantHand == Hand.Right ? "_Left" : "_Right"))
						: "";
				}
			
				yield return new WaitForSeconds(clipConfig.delay);
				VoiceoverManager.Get().PlayVoiceover(clipName, _translated, _volume, _loop);
				// An empty current name is taken as nothing playing, so this step waits a flat
				// second instead.
				if (VoiceoverManager.Get().CurrentClipName != "")
				{
					yield return new WaitUntil(delegate {
						return clipName.Equals(VoiceoverManager.Get().CurrentClipName);
					});
					var currentClipLength = VoiceoverManager.Get().CurrentClipTimeLeft();
					yield return new WaitForSeconds(currentClipLength);	
				}
				else
				{
					yield return new WaitForSeconds(1f);
				}
					
			}

			Status = VoiceoverStatus.Finished;
			yield return null;
		}

		private IEnumerator _waitForManagerAndPlay() {
			yield return new WaitUntil(() => VoiceoverManager.IsInitialized);

			Play();
		}
	}
}
