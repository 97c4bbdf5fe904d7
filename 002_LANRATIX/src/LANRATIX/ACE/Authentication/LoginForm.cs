/*
 * Logs a user in by username. The username is cleaned, then all users are scanned for an exact
 * match. If there is none, the participants/<escaped username> node under the Firebase base path
 * is read, and an empty result shows a not-found error. A found user is loaded from the server,
 * saved, set as the current user, reported to analytics, and rerouted. The submit button stays
 * disabled during the attempt and is re-enabled on each exit path.
 */
using System.Collections;
using JetBrains.Annotations;
using SimpleFirebaseUnity;
using SimpleFirebaseUnity.MiniJSON;
using LANRATIX.ACE.Core;
using LANRATIX.ACE.Core.Models;
using LANRATIX.ACE.UI;
using LANRATIX.ACE.Users;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace LANRATIX.ACE.Authentication {
	public class LoginForm : BaseComponent {
		[SerializeField] private InputHelperComp _usernameField;
		[SerializeField] private InputHelperComp _passwordField;

		[SerializeField] private string _signupSceneName = "Signup";

		private UserStateRouter _stateRouter;
		private Context _context;

		protected override void Awake() {
			base.Awake();
			_stateRouter = GetComponentInParent<UserStateRouter>();
			_context = Context.Get();
		}

		protected override void Start() {
			ClearErrors();
		}

		[UsedImplicitly]
		public void Submit(GameObject button) {
			StartCoroutine(_Submit(button));
		}

		[UsedImplicitly]
		public void GoToSignup(GameObject button) {
			SceneManager.LoadScene(_signupSceneName);
		}

		private void ClearErrors() {
			_usernameField.SetError(null);
			_passwordField.SetError(null);
		}

		private IEnumerator _Submit(GameObject buttonObj) {
			var button = buttonObj.GetComponent<UIButton>();
			button.IsEnabled = false;
			ClearErrors();

			User user = null;
			string username = User.CleanUsername(_usernameField.Value);
			// Only the password's length is logged, as asterisks.
			string password = _passwordField.Value.Trim();
			DebugX.LogFormat("Login user: <username: \"{0}\", password: {1}>", username,
				new string('*', password.Length));

			if (string.IsNullOrEmpty(username)) {
				_usernameField.SetError("Auth_ErrorEmailEmpty");
				button.IsEnabled = true;
				yield break;
			}

			yield return StartCoroutine(Model<User>.ListAll(this, delegate(System.Collections.Generic.List<User> users) {
				foreach (var us in users) {
					// The comparison is exact and case-sensitive, and the first match wins.
					if (us.Username.Equals(username)) {
						user = us;
						break;
					}
				}
			}));

			if (user == null) {
				user = new User {Username = username};
				// The fallback reads the participant node directly, using the escaped username as
				// the key.
				var userRef = _context.FbBasePath.Child("participants", false).Child(user.EscapeUsername(), false);
				DataSnapshot userSnapshot = null;
				FirebaseError error = null;
				userRef.OnGetSuccess += delegate(Firebase sender, DataSnapshot ss) { userSnapshot = ss; };
				userRef.OnGetFailed += delegate(Firebase sender, FirebaseError e) { error = e; };
				userRef.GetValue();

				// Polls once per frame until one of the callbacks fills in a snapshot or an error.
				do {
					yield return 0;
				} while (userSnapshot == null && error == null);

				if (error != null) {
					button.IsEnabled = true;
					yield break;
				}

				// An absent snapshot, empty JSON or the literal JSON null all count as user not
				// found.
				if (userSnapshot == null || string.IsNullOrEmpty(userSnapshot.RawJson) ||
				    userSnapshot.RawJson.Equals("null")) {
					Debug.Log(userSnapshot == null ? "NULL" : userSnapshot.RawJson);
					_usernameField.SetError("Auth_ErrorUserNotFound");
					button.IsEnabled = true;
					yield break;
				}
			}

			// A user created from the fallback holds only a Username until this load fills in the
			// rest.
			yield return StartCoroutine(user.LoadFromServer(_context.FbBasePath));
			yield return StartCoroutine(user.Save());
			button.IsEnabled = true;
			Context.Get().CurrentUser = user; // important to Save first, as this will fire the CurrentUserChanged event
			AnalyticsManager.Get().IdentifyUser(user);
			AnalyticsManager.Get().Login();
			_stateRouter.CheckUserAndReroute();
		}
	}
}
