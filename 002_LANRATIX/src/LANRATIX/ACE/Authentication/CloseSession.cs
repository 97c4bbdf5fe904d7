/*
 * Runs the logout and close-session flow. The close button opens a confirmation popup and pauses
 * the game by setting Time.timeScale to 0, keeping the previous scale. Accepting restores that
 * scale and raises OnLogout. On handhelds during a started match it first waits for a digit
 * self-report. It then runs a save coroutine that shows the sync status reported by
 * SyncBufferManager, and finally loads the root scene with the user cleared, or reloads the
 * current scene. Start subscribes to sync-status and window-resize events, and OnDestroy removes
 * both subscriptions.
 */
using System;
using System.Collections;
using I2.Loc;
using LANRATIX.ACE.Core;
using LANRATIX.ACE.Core.FirebaseSyncBuffer;
using LANRATIX.ACE.Core.Sounds;
using LANRATIX.ACE.Games.Common;
using LANRATIX.ACE.Games.GenericGame;
using LANRATIX.ACE.Users;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace LANRATIX.ACE.Authentication {
	public class CloseSession : BaseComponent {
		public delegate void Logout();

		/// <summary>
		/// Raised on every accepted logout before saving begins. SaveDataCoroutine waits for
		/// synchronization only when this event has at least one subscriber.
		/// </summary>
		public static event Logout OnLogout;

		/// <summary>
		/// When false, Start hides both close buttons whatever _useLargeButton says.
		/// </summary>
		[SerializeField] private bool _logoutButtonEnabled =true;
		[SerializeField] private string _rootScene = "RootScene";
	
		[Header("Close Button")]
		[SerializeField] private GameObject _largeCloseBtn;
		[SerializeField] private GameObject _smallCloseBtn;
		[SerializeField] private bool _useLargeButton = false;

		[Header("Popup components")]
		[SerializeField] private Localize _title;
	
		[SerializeField] private UIButton _confirmBtn;
		[SerializeField] private UIButton _cancelBtn;
		[SerializeField] private UIPanel _ConfirmationPopup;
		[SerializeField] private Localize _synchStatusLocalize;
	
		private Color _synchronizedColor = new Color(3.0f / 255.0f, 255.0f / 255.0f, 177.0f / 255.0f);
		private Color _synchronizingColor = new Color(3.0f / 255.0f, 255.0f / 255.0f, 177.0f / 255.0f);
		private Color _syncFailedColor = Color.red;

		private string _synchronizingKey = "Logout_synchronizing";
		private string _synchFailedKey = "Logout_error";
		private string _synchSuccessfulKey = "Logout_synchSuccessful";
		private string _savingStatusKey = "Logout_SavingStatusTitle";

		/// <summary>
		/// The first instance to run Awake registers here, and any later instance destroys itself.
		/// </summary>
		private static CloseSession _instance;

		private WindowSizeGuardian windowSizeGuardian;

		/// <summary>
		/// Clearing _closeSession makes the save coroutine reload the active scene instead of
		/// returning to the root scene. The popup opens with its buttons and title hidden, so only
		/// the sync status shows, and is then accepted at once.
		/// </summary>
		public void LogOutWithoutConfirmation() {
			_closeSession = false;
			LogoutButtonPressed();
			_cancelBtn.gameObject.SetActive(false);
			_confirmBtn.gameObject.SetActive(false);
			_title.gameObject.SetActive(false);
			AcceptCloseSessionBtn();
		}

		public void LogoutButtonPressed() {
			// The scale is captured only while the popup is closed. Pressing again while it is
			// open, with the game already paused at 0, would otherwise overwrite the stored scale
			// with 0.
			if (!_ConfirmationPopup.gameObject.activeSelf) {
				_timeScale = Time.timeScale;
			}
			Time.timeScale = 0.0f;
			OpenConfirmationPopup();
			// OpenConfirmationPopup disables the buttons, so they must be re-enabled after it.
			SetPopupButtonsState (UIButtonColor.State.Normal);
		}

		/// <summary>
		/// Set to true whenever a Synchronizing status arrives. SaveDataCoroutine clears it and
		/// then briefly waits for it to become true.
		/// </summary>
		private bool _savingDataStarted;

		/// <summary>
		/// A failure or in-progress message stays on screen. A success message fades out after 4
		/// seconds.
		/// </summary>
		public void UpdateSyncStatus (SyncBufferManager.SyncStatus synchStatus) {
			if (synchStatus == SyncBufferManager.SyncStatus.NotSynchronized) {
				SynchStatusMessage(_synchFailedKey, _syncFailedColor);
			} 
			
			if (synchStatus == SyncBufferManager.SyncStatus.Synchronizing) {
				_savingDataStarted = true;
				SynchStatusMessage(_synchronizingKey, _synchronizingColor);
			} 
			
			if (synchStatus == SyncBufferManager.SyncStatus.Synchronized) {
				SynchStatusMessage(_synchSuccessfulKey, _synchronizedColor, 4.0f);
			}
		}

		/// <summary>
		/// Scale saved before pausing. Both cancel and accept restore it.
		/// </summary>
		private float _timeScale;
		private bool _closeSession = true;

		protected override void Awake() {
			base.Awake();
			if (_instance != null) {
				if (_instance != this) {
					DestroyImmediate(this);
					return;
				}
			} else {
				_instance = this;
			}
		}

		private DigitSelfReport _digitSelfReport;

		protected override void Start() {
			base.Start();

			_closeSession = true;

			// Inactive children of the parent are searched too. If none is found, accept skips the
			// self-report step.
			_digitSelfReport = transform.parent.GetComponentInChildren<DigitSelfReport>(true);

			SetAnchors();
			
			_largeCloseBtn.SetActive(_useLargeButton);
			_smallCloseBtn.SetActive(!_useLargeButton);

			CloseConfirmationPopup();

			SyncBufferManager.OnSynchStatusChanged += UpdateSyncStatus;

			if(_logoutButtonEnabled == false) {
				_largeCloseBtn.SetActive(false);
				_smallCloseBtn.SetActive(false);
			}

			GameObject gr = GameObject.Find("WindowSizeGuardian");
			if (gr != null) {
				windowSizeGuardian = gr.GetComponent<WindowSizeGuardian>();
				// A window resize reloads the current scene through the no-confirmation path.
				windowSizeGuardian.OnWindowResized.AddListener(LogOutWithoutConfirmation);
			} else {
				DebugX.LogWarning("WindowSeizeGuardian not found");
			}
		}

		protected override void OnDestroy() {
			if (windowSizeGuardian != null) {
				windowSizeGuardian.OnWindowResized.RemoveListener(LogOutWithoutConfirmation);
			}

			SyncBufferManager.OnSynchStatusChanged -= UpdateSyncStatus;

			base.OnDestroy();
		}

		public void CancelCloseSessionBtn() {
			Time.timeScale = _timeScale;
			CloseConfirmationPopup();
		}

		public void AcceptCloseSessionBtn() {
			// The scale is restored first because WaitForSeconds in the save coroutine uses scaled
			// time and would never finish at a scale of 0.
			Time.timeScale = _timeScale;

			// Keeps cancel and confirm from being pressed again while saving runs.
			SetPopupButtonsState(UIButtonColor.State.Disabled);
			
			// With no BaseGame on the grandparent, or a match not yet started, there is no match
			// data to sync. SaveData(false) still stops the music and changes the scene.
			var baseGame = transform.parent.parent.GetComponent<BaseGame> ();

			if (baseGame == null) {
				if (OnLogout != null) {
					OnLogout();
				} 

				SaveData(false);
				return;
			}

			if (!baseGame.MatchStarted) {
				if (OnLogout != null) {
					OnLogout();
				}

				SaveData(false);
				return;
			}

			if (Core.PlatformSpecifics.PlatformInfo.IsHandHeld && _digitSelfReport != null) {
				// The handler is declared null first so the lambda can refer to itself and
				// unsubscribe after the first report.
				Action<bool> handler = null;
				handler = delegate(bool usedFinger) {
					SaveData(true);
					_digitSelfReport.OnReported -= handler;
				};
				_digitSelfReport.OnReported += handler;
				if (OnLogout != null) {
					OnLogout();
				} 

				_digitSelfReport.CallOnceWithoutFinishStage();
				_digitSelfReport.gameObject.SetActive(true);

			} else {
				if (OnLogout != null) {
					OnLogout();
				} 

				SaveData(true);
			}
		}

		public void SaveData(bool saveData) {
			StartCoroutine(SaveDataCoroutine(saveData));
		}

		/// <summary>
		/// Two waits of at most 0.1 s of fixed time each follow: first for a Synchronizing
		/// notification, then for the status to leave Synchronizing. The result shows for 3 s on
		/// success or 4 s on failure. Any other status is logged, and the coroutine goes straight
		/// on to the scene change.
		/// </summary>
		private IEnumerator SaveDataCoroutine(bool saveData) {
			if (OnLogout != null && saveData) {
				UpdateSyncStatus(SyncBufferManager.SyncStatus.Synchronizing);
				var fbsync = SyncBufferManager.Get();
				// The call above has just set this flag, so clearing it means the first wait ends
				// early only on a fresh Synchronizing event from SyncBufferManager.
				_savingDataStarted = false;
				float time = Time.fixedTime;
				
				yield return new WaitWhile(() => {
					// WaitWhile stops once the condition is false, that is, once saving has
					// started or 0.1 s has passed.
					return !_savingDataStarted && (Time.fixedTime - time < 0.1f);
				});

				time = Time.fixedTime;
				yield return new WaitWhile(() => {
					return (fbsync.SynchronizationStatus == SyncBufferManager.SyncStatus.Synchronizing) && (Time.fixedTime - time < 0.1f);
				});

				if (fbsync.SynchronizationStatus == SyncBufferManager.SyncStatus.Synchronized) {
					UpdateSyncStatus(SyncBufferManager.SyncStatus.Synchronized);
					
					yield return new WaitForSeconds(3f);
				} else { 
					if (fbsync.SynchronizationStatus == SyncBufferManager.SyncStatus.NotSynchronized) {
						UpdateSyncStatus(SyncBufferManager.SyncStatus.NotSynchronized);
						
						yield return new WaitForSeconds(4f);
					} else {
						DebugX.LogError("FbSyncStatus unexpected");
					}
				}
			}

			BgMusicManager.Get().StopPlayingMusic();

			// A full logout reloads the global config and clears the current user before loading
			// the root scene. The reload branch keeps the user.
			if (_closeSession) {
				DebugX.Log("Closing session");
				GlobalConfig.Get().Reload();
				Context.Get().CurrentUser = null;
				SceneManager.LoadScene(_rootScene);
			} else {
				Scene currentScene = SceneManager.GetActiveScene();
                DebugX.Log("Reloading scene: " + currentScene.name);
				SceneManager.LoadScene(currentScene.name);
			}

			yield return null;
		}
	
		#region Popup interactions
		private void OpenConfirmationPopup() {
			_ConfirmationPopup.gameObject.SetActive(true);
			SetPopupButtonsState (UIButtonColor.State.Disabled);
			// Reversing the tween fades out the status label left from an earlier message.
			_synchStatusLocalize.GetComponent<TweenAlpha>().PlayReverse();
		}

		private void CloseConfirmationPopup() {
			_ConfirmationPopup.gameObject.SetActive(false);
		}

		/// <summary>
		/// Normal enables both buttons at full alpha. Any other state disables them at half alpha.
		/// </summary>
		private void SetPopupButtonsState(UIButtonColor.State buttonState) {
			if (buttonState == UIButtonColor.State.Normal) {
				_cancelBtn.enabled = true;
				_cancelBtn.GetComponent<UISprite> ().alpha = 1;
			
				_confirmBtn.enabled = true;
				_confirmBtn.GetComponent<UISprite> ().alpha = 1;

			} else {
				_cancelBtn.enabled = false;
				_cancelBtn.GetComponent<UISprite>().alpha = 0.5f;
			
				_confirmBtn.enabled = false;
				_confirmBtn.GetComponent<UISprite>().alpha = 0.5f;
			}
		}
		#endregion

		#region PC Anchor
		private void SetAnchors() {
			GetComponent<UIWidget>().SetAnchor(transform.parent);
		}
		#endregion

		/// <summary>
		/// Fades the label in and sets its term and color. A negative duration leaves it shown.
		/// </summary>
		private void SynchStatusMessage(string status, Color color, float duration = -1f) {
			DebugX.LogWarning("STATUS: " + status);
			_synchStatusLocalize.GetComponent<TweenAlpha>().PlayForward();
			_synchStatusLocalize.SetTerm(status);
			_synchStatusLocalize.GetComponent<UILabel>().color = color;
			StartCoroutine(ErrorMessageDuration(duration));
		}

		/// <summary>
		/// After a non-negative duration the label fades out again. A negative duration does
		/// nothing.
		/// </summary>
		private IEnumerator ErrorMessageDuration(float duration = -1f) {
			if (duration >= 0) {
				yield return new WaitForSeconds(duration);

				_synchStatusLocalize.GetComponent<TweenAlpha>().PlayReverse();
			}

			yield return null;
		}			
	}
}
