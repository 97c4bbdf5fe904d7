/*
 * Admin panel for the current user and device settings. It covers the user's age, gender,
 * handedness and language, plus session-closing days, game locking, logout and wiping local data.
 * Start loads the user from Context and then fills the form and popup labels. Popup handlers
 * change the user in memory and enable the save button, and Save writes the user locally and to
 * the server. Logout, data clearing and lock toggling all end by loading the root scene.
 */
using System.Collections;
using System.Text.RegularExpressions;
using LANRATIX.ACE.Core;
using LANRATIX.ACE.LocalAdmin.Forms;
using LANRATIX.ACE.UI;
using LANRATIX.ACE.Users;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace LANRATIX.ACE.LocalAdmin.Panels
{
    public class UserInfoPanel : BaseComponent
    {
        [SerializeField]
        private InputHelperComp _ageInput;

        [SerializeField]
        private UIPopupList _popupListGender;
        [SerializeField]
        private UILabel _genderPopupLabel;
        [SerializeField]
        private UIPopupList _popupListHandness;
        [SerializeField]
        private UILabel _handnessPopupLabel;
        [SerializeField]
        private UIButton _saveButton;

        [SerializeField]
        private UIInput _daysBeforeClossingSession;

        /// <summary>
        /// Scene names loaded by logout, lock toggling and PlayBRT.
        /// </summary>
        private string _rootScene = "RootScene";
        private string _BRTScene = "BRT";

        [SerializeField]
        private UIPopupList _popupListLanguage;
        [SerializeField]
        private UILabel _languagePopupLabel;

        private User _user;
        private AdminForm _form;
        private AdminMainScreenCtrl _adminCtrl;
        private GlobalConfig _globalConfig;
        private UILabel _unlockButtonsLabel;

        protected override void Awake()
        {
            base.Awake();
            _form = GetComponentInChildren<AdminForm>();
            _adminCtrl = GetComponentInParent<AdminMainScreenCtrl>();
            _globalConfig = GlobalConfig.Get();
        }

        protected override void Start()
        {
            base.Start();
            // Popup handlers are registered even in edit mode; every step after this needs play
            // mode.
            EventDelegate.Add(_popupListGender.onChange, ChangeGender);
            EventDelegate.Add(_popupListHandness.onChange, ChangeHandness);
            EventDelegate.Add(_popupListLanguage.onChange, ChangeLanguage);
            if (Application.isPlaying == false)
            {
                return;
            }
            _unlockButtonsLabel = transform.Find("Scrolled/UnlockGames").GetComponentInChildren<UILabel>();
            // The label names the action that flips the current state, so locked games show Unlock
            // Games.
            if (_globalConfig.GamesLockedAfterPlay)
            {
                _unlockButtonsLabel.text = "Unlock Games";
            }
            else
            {
                _unlockButtonsLabel.text = "Lock Games";
            }

            _user = Context.Get().CurrentUser;
            StartCoroutine(_LoadData());
            EnableSaveButton(false);
        }

        public void Logout(Collider button)
        {
            StartCoroutine(_Logout(button));
        }

        public void ClearLocalData(Collider button)
        {
            StartCoroutine(_ClearLocalData(button));
        }
        public void PlayBRT(Collider button)
        {
            DebugX.Log("Admin: Play BRT");
            _adminCtrl.Close();
            SceneManager.LoadScene(_BRTScene);
        }

        public void ToggleUnlockGames()
        {

            _globalConfig.GamesLockedAfterPlay = !_globalConfig.GamesLockedAfterPlay;
            GameObject.Find("UI Root/AdminMainScreen").GetComponent<AdminMainScreenCtrl>().Close();
            DebugX.LogFormat("Admin: Toggle unlocked games to {0}", _globalConfig.GamesLockedAfterPlay);
            // The flag is saved and then the root scene is loaded, so Start rebuilds the lock
            // label from the new value.
            GlobalConfig.Save();
            SceneManager.LoadScene(_rootScene);
        }

        private IEnumerator _Logout(Collider button)
        {
            // The button stays disabled while the confirmation is open so it cannot start a second
            // prompt; declining re-enables it.
            button.enabled = false;
            ConfirmPopup confirmPopup = new ConfirmPopup(transform.root);
            confirmPopup.setDescription("Do you want to logout?").Open();
            yield return confirmPopup.WaitUntilAnswered();

            if (!confirmPopup.accepted)
            {
                button.enabled = true;
                yield break;
            }
            DebugX.Log("Admin: Loging out");
            // Clearing the user and reloading the config happen before the scene load. LoadScene
            // takes effect on the next frame, so the following lines still run.
            Context.Get().CurrentUser = null;
            GlobalConfig.Get().Reload();
            SceneManager.LoadScene(_rootScene);
            button.enabled = true;
            _adminCtrl.Close();
        }

        public void Save()
        {
            StartCoroutine(SaveCoroutine());
        }

        public IEnumerator SaveCoroutine()
        {
            // Non-digits are stripped before parsing, so 12 years gives 12 and 1a2 gives 12. Input
            // with no digits, or a number too large for int, shows the age format error and keeps
            // the old age.
            if (_ageInput.Value != "")
            {
                int age;
                if (int.TryParse(string.Join("", Regex.Split(_ageInput.Value, @"[^\d]")), out age))
                {
                    _user.Age = age;
                    StartCoroutine(_user.Save(true));
                }
                else
                {
                    _ageInput.SetError("Intro_ErrorAgeFormat");
                }
            }

            // The server save, the analytics update and the final local save run whether or not
            // the age parsed.
            StartCoroutine(_user.SaveToServer(Context.Get().FbBasePath));

            AnalyticsManager.Get().SetUserData(_user);

            Context.Get().CurrentUser = _user;
            // The save button is disabled only after the local save finishes.
            yield return StartCoroutine(_user.Save(true));
            EnableSaveButton(false);
        }

        public void EnableSaveButton(bool enable = true)
        {
            // Both the visual state and the collider change, so a disabled button neither looks
            // clickable nor receives clicks.
            _saveButton.state = enable ? UIButton.State.Normal : UIButton.State.Disabled;
            _saveButton.GetComponent<Collider>().enabled = enable;
        }

        public void CheckDaysBeforeClossingSession()
        {
            // Empty input is ignored and non-numeric input throws. Values below 1 become 1 with an
            // error message; other values are stored in GlobalConfig and the error is cleared. For
            // example, 0 stores 1 and 7 stores 7.
            if (!string.IsNullOrEmpty(_daysBeforeClossingSession.value))
            {
                int value = 0;
                if (!int.TryParse(_daysBeforeClossingSession.value, out value))
                {
                    throw new System.InvalidCastException();
                }

                if (value < 1)
                {
                    _daysBeforeClossingSession.value = "1";
                    GlobalConfig.Get().DaysBeforeClossingSession = 1;
                    _daysBeforeClossingSession.GetComponent<InputHelperComp>().SetError("Min days: 1");
                }
                else
                {
                    GlobalConfig.Get().DaysBeforeClossingSession = value;
                    _daysBeforeClossingSession.GetComponent<InputHelperComp>().SetError(null);
                }

                
            }
        }

        /// <summary>
        /// Same steps as an accepted logout, without asking first.
        /// </summary>
        private void LogoutImmediate(Collider button)
        {
            button.enabled = false;
            DebugX.Log("Admin: Loging out");
            Context.Get().CurrentUser = null;
            GlobalConfig.Get().Reload();
            SceneManager.LoadScene(_rootScene);
            button.enabled = true;
            _adminCtrl.Close();
        }

        private IEnumerator _ClearLocalData(Collider button)
        {
            button.enabled = false;
            ConfirmPopup confirmPopup = new ConfirmPopup(transform.root);
            confirmPopup.setDescription("Do you really want to clear ACE's data in this device?").Open();
            yield return confirmPopup.WaitUntilAnswered();

            if (!confirmPopup.accepted)
            {
                button.enabled = true;
                yield break;
            }
            DebugX.Log("Admin: Clearing local data");
            // Deletes every PlayerPrefs key on the device, then logs out at once without a second
            // prompt.
            PlayerPrefs.DeleteAll();
            LogoutImmediate(button);
        }

        private void ChangeGender()
        {
            _user.Gender = _popupListGender.value;
            SetGenderLabel(_popupListGender.value);
        }

        private void ChangeHandness()
        {
            // Only the exact value Left counts as left-handed; anything else is stored and shown
            // as Right.
            _user.IsLeftHanded = _popupListHandness.value.Equals("Left");
            SetHandLabel(_user.IsLeftHanded ? "Left" : "Right");
        }

        /// <summary>
        /// Every label setter also enables the save button, so any popup change marks the form as
        /// saveable.
        /// </summary>
        private void SetHandLabel(string hand)
        {
            _handnessPopupLabel.text = hand;
            EnableSaveButton();
        }

        private void SetDaysBeforeClossingSession() {

            // The stored value is shown as the input's placeholder text, not as its value.
            _daysBeforeClossingSession.defaultText = GlobalConfig.Get().DaysBeforeClossingSession.ToString();

        }

        private void SetGenderLabel(string gender)
        {
            _genderPopupLabel.text = gender;
            EnableSaveButton();
        }

        private IEnumerator _LoadData()
        {
            yield return StartCoroutine(_user.Load());
            // This runs only after the user finishes loading, so the form shows the stored values
            // as defaults.
            _form.HydrateDefaultValues(_user);
            SetGenderLabel(_user.Gender);
            SetHandLabel(_user.IsLeftHanded ? "Left" : "Right");
            SetLanguageLabel(Localization.language);

            SetDaysBeforeClossingSession();

        }

        private void ChangeLanguage()
        {
            string currentLang = _popupListLanguage.value;
            Debug.LogWarning("Selected language is: " + currentLang);
            // Both localization systems are switched, the I2 one with the code it maps the name
            // to. After that, the audio for that language's ISO code is loaded.
            Localization.language = currentLang;
            I2.Loc.LocalizationManager.SetLanguageAndCode(currentLang, I2.Loc.LocalizationManager.GetLanguageCode(currentLang), true, true);
            Debug.LogWarning("Set Language as: " + currentLang);
            SetLanguageLabel(currentLang);
            DownloadNSaveAudio.Get.LoadLang(DownloadNSaveAudio.Get.LangToIso(currentLang));
        }

        private void SetLanguageLabel(string language)
        {
            _languagePopupLabel.text = language;
            EnableSaveButton();
        }
    }
}
