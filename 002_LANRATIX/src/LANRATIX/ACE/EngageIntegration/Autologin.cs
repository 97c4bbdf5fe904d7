/*
 * Logs in automatically from URL or deep-link query parameters. One instance persists across
 * scenes. On Start and on each deep link, it drops any current user, reloads the root scene and
 * restarts a coroutine that waits for the login form to appear. If the query parameters pass
 * validation, Login is subscribed to the language selector's loaded event and the language is set
 * from the lang parameter. When that language has loaded, Login unsubscribes and submits the form.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using LANRATIX.ACE.Utilities;
using LANRATIX.ACE.Core;
using LANRATIX.ACE.Authentication;

namespace LANRATIX.ACE.EngageIntegration
{
    public class Autologin : BaseComponent
    {
        private string _rootScene = "RootScene";

        private LoginForm _loginForm;
        private ChangeLanguage _languageSelector;
        Dictionary<string,string> _queryParams;

        private static Autologin _instance = null;

        protected override void Awake()
        {
            base.Awake();
            // A second copy removes only this component, not its GameObject, and returns before
            // registering itself.
            if (_instance != null)
            {
                if (_instance != this)
                    DestroyImmediate(this);
                return;
            }

            _instance = this; 
            DontDestroyOnLoad();
        }

		protected override void Start()
		{
            base.Start();
            // The null-conditional lets startup work without a DeepLinkHandler; the direct call
            // then handles the parameters present at launch.
            DeepLinkHandler.Get()?.OnDeeplinkReceived.AddListener(StartAutoLogin);
			StartAutoLogin();
		}

		private void StartAutoLogin()
        {
            // An existing session is dropped and the global config reloaded so each deep link
            // starts from a logged-out state.
            if (Context.Get().CurrentUser != null) 
            {
                GlobalConfig.Get().Reload();
              	Context.Get().CurrentUser = null;
            }

            /// Loads the rootScene.
            UnityEngine.SceneManagement.SceneManager.LoadScene(_rootScene);

            /// Stops coroutines just in case the LanguageSetter callback doesn't work
            StopAllCoroutines();
            StartCoroutine(AutoLoginCoroutine());
        }      

        private IEnumerator AutoLoginCoroutine()
        {
            /// Finds LoginForm object and asign it to _loginForm
            GameObject tempGO = null;
            // Polls GameObject.Find once per frame until the MenuBg object exists in the reloaded
            // root scene; that object must carry the LoginForm.
            yield return new WaitWhile( () => { tempGO = GameObject.Find("Root/UI Root/MenuBg"); return tempGO == null; });

            _loginForm = tempGO.GetComponent<LoginForm>();

            _languageSelector        = _loginForm.GetComponentInChildren<ChangeLanguage>();

            CheckAutomaticAuthentication();

            yield return null;
        }

        /// <summary>
        /// Check for presence of URL parameters
        /// </summary>
        private void CheckAutomaticAuthentication()
        {
            // Uses the parameters QueryReader already holds, falling back to GetStringQueryParams
            // when there are none.
            _queryParams = QueryReader.GlobalQueryParams ?? QueryReader.GetStringQueryParams("");
            if (!QueryReader.ValidLoginParameters(_queryParams))
                return;           
            
            // Added for Multipresence deep link
            try { _languageSelector.OnLanguageLoaded.RemoveListener(Login); } catch {}
            // Login waits for the language to finish loading, so the form is submitted in the
            // requested language.
            _languageSelector.OnLanguageLoaded.AddListener(Login);

            DebugX.Log("Querys for login found");

            SetButtonsEnabled(true);
            // Reads the lang entry with the indexer, so the parameters must contain that key or
            // this throws.
            _languageSelector.SetLanguage(_queryParams["lang"]);
        }

		private void SetButtonsEnabled(bool enabled)
		{
			foreach(UIButton uiButton in _loginForm.GetComponentsInChildren<UIButton>())
			{
				uiButton.enabled = enabled;
			}
		}

        private void Login()
        {
			// Unsubscribes first so later language changes do not submit the form again.
			_languageSelector.OnLanguageLoaded.RemoveListener(Login);
            // Submits with the first UIButton found under the form as the sender object.
            _loginForm.Submit(_loginForm.GetComponentInChildren<UIButton>().gameObject);
        }

        protected override void OnDestroy()
        {
            // Unsubscribes so a destroyed instance is no longer called on later deep links; errors
            // during shutdown are ignored.
            try { DeepLinkHandler.Get()?.OnDeeplinkReceived.RemoveListener(StartAutoLogin); } catch { }
            base.OnDestroy();
        }
    }
}
