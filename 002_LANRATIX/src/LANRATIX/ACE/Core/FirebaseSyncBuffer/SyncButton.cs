/*
 * Drives an on-screen sync indicator from the buffer manager's status. Start first waits for the
 * UI root and the FirebaseSyncBuffer object, and only then starts the polling loop, which
 * dereferences that manager. Each pass waits out any push, refreshes the buffer, recolours and
 * animates the icon, and may ask the manager to sync. The _waitingToSync flag, shared by the loop
 * and SetButtonStatus, selects a 3- or 13-second pause between passes.
 */
using System.Collections;
using LANRATIX.ACE.Core.PlatformSpecifics;
using UnityEngine;


namespace LANRATIX.ACE.Core.FirebaseSyncBuffer {
	public class SyncButton : BaseComponent {
		private TweenAlpha _tweenAlpha;
		private UISprite _uiSprite;
		private bool _waitingToSync;
		private bool _initialized;
		private bool _buttonActive;
		private SyncBufferManager _fbSyncBufferManager;
		private Color _notSyncColor = new Color(0.8509804f, 0.1416058f, 0.0352941f, 0.5f);
		private Color _synchronizingColor = new Color(0.9150943f, 0.5964667f, 0.0302154f, 0.5f);
		private Color _synchronizedColor = new Color(0.3889509f, 0.8490566f, 0.03604484f, 0.5f);

		protected IEnumerator Start() {
			_uiSprite = GetComponentInChildren<UISprite>();
			_tweenAlpha = GetComponentInChildren<TweenAlpha>();
			
			yield return StartCoroutine(CreateSyncButtonCoroutine(1f));
			StartCoroutine(CheckSyncStatusCoroutine());
		}

		/// <summary>
		/// First-time setup of the alpha tween as a 0 to 0.5 ping-pong pulse; the _initialized flag
		/// makes it run once.
		/// </summary>
		private void Initialized() {
			_tweenAlpha.from = 0f;
			_tweenAlpha.to = 0.5f;
			_tweenAlpha.style = UITweener.Style.PingPong;
			_tweenAlpha.enabled = true;
			_tweenAlpha.PlayForward();
			_initialized = true;
		}

		private void SetIconColor(Color color)
		{
			_uiSprite.color = color;
		}

		private IEnumerator CheckSyncStatusCoroutine() {
			while (true) {
				yield return new WaitWhile(() => _fbSyncBufferManager.PerformingPushAction);
				yield return StartCoroutine(_fbSyncBufferManager.UpdateBuffer());
				SetButtonStatus(_fbSyncBufferManager.SynchronizationStatus);
				yield return new WaitForSeconds(_waitingToSync ? 3 : 13);	
			}
		}

		private void SetButtonStatus(SyncBufferManager.SyncStatus syncStatus)
		{
			switch (syncStatus)
			{
				case SyncBufferManager.SyncStatus.NotSynchronized:
					_buttonActive = true;
					if (!_initialized)
					{
						Initialized();
					}
					_tweenAlpha.style = UITweener.Style.PingPong;
					SetIconColor(_notSyncColor);
					if (!_waitingToSync)
					{
						_fbSyncBufferManager.TryToSyncWithServer();
						SetIconColor(_synchronizingColor);
					}
					// Alternates retries. On the first pass a sync is triggered and the flag is
					// set, so the next poll comes after 3 s. If the status is still unsynchronised
					// then, only the not-synced colour shows and the flag clears, so the wait is
					// 13 s before the next attempt.
					_waitingToSync = !_waitingToSync;
					break;

				case SyncBufferManager.SyncStatus.Synchronized:
					// Reacts only after a non-synced state was shown: it fades the pulse back out
					// once and resets both flags.
					if (_buttonActive)
					{
						SetIconColor(_synchronizedColor);
						_tweenAlpha.style = UITweener.Style.Once;
						_tweenAlpha.PlayReverse();
						_waitingToSync = false;
						_buttonActive = false;
					}
					break;

				case SyncBufferManager.SyncStatus.Synchronizing:
					_buttonActive = true;
					if (!_initialized)
					{
						Initialized();
					}
					if (!_waitingToSync)
					{
						_fbSyncBufferManager.TryToSyncWithServer();
						_waitingToSync = true;
						SetIconColor(_synchronizingColor);
					}
					_tweenAlpha.style = UITweener.Style.PingPong;
					SetIconColor(_synchronizingColor);
					break;
			}
		}

		protected override void OnDestroy() {
			StopAllCoroutines();
			base.OnDestroy();
		}

		/// <summary>
		/// After the initial delay, polls once per frame until "Root/UI Root" exists.
		/// </summary>
		private IEnumerator CreateSyncButtonCoroutine(float waitUntil = 0f) {
			yield return new WaitForSeconds(waitUntil);
			Transform uiRoot;
			do {
				var uiRootObject = GameObject.Find("Root/UI Root");
				uiRoot = uiRootObject != null ? uiRootObject.transform : null;
				yield return new WaitForEndOfFrame();
			} while (uiRoot == null);

			_fbSyncBufferManager = GameObject.Find("FirebaseSyncBuffer").GetComponent<SyncBufferManager>();
			GetComponent<UIWidget>().SetAnchor(uiRoot.gameObject, 1f, -100, 1f,-100, 1f, 0, 1f, 0);
		}
	}
}
