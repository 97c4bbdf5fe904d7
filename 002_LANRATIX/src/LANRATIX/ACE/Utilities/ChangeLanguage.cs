/*
 * Switches the I2 localization language, either from a popup selection or from a short code, and
 * keeps login blocked while voice-over audio for that language loads. SwapLanguage first sets
 * English. For any other language it shows a loading label and icon and turns the login button
 * off. After 0.4 s it applies the chosen language to Localization and to I2's LocalizationManager,
 * subscribes OnDownloadAudio to DownloadNSaveAudio, and asks it to load. OnDownloadAudio
 * unsubscribes itself, restores login and raises OnLanguageLoaded.
 */
using System.Collections;
using System.Linq;
using I2.Loc;
using LANRATIX.ACE.Core;
using LANRATIX.ACE.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

namespace LANRATIX.ACE.Utilities
{
    /// <summary>
    /// Controller that is in charge to set/save language using I2 localization system
    /// Only works for the UIPopupList <b>label</b> components any other component will fail
    /// </summary>
    public class ChangeLanguage : BaseComponent
    {
        #region Private Fields

        [SerializeField] private bool _selectIsMandatory;
        [SerializeField] private UILabel label;
        [SerializeField] private UIPopupList popup;
        [SerializeField] private UIButton loginButton;
        [SerializeField] private UILabel labelLoadingAudio;
        [SerializeField] private GameObject loadingIcon;
        [SerializeField] private UILabel loginLabel;
        [SerializeField] private Color labelDisable;
        [SerializeField] private Color labelEnable;
        #endregion

        #region Properties

        public static bool LanguageSelected { get; private set; }

        #endregion

        #region Built-in Methods

        private void Start()
        {
          
            // When selection is mandatory, login stays disabled until a language swap re-enables
            // it.
            if (_selectIsMandatory) loginButton.IsEnabled = false;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Set the language using the currents value from the UIPopupList object
        /// </summary>
        public void Change()
        {
            // Login is disabled at once, even for English, and SwapLanguage turns it back on on
            // that path.
            loginButton.IsEnabled = false;
            StartCoroutine(SwapLanguage(popup.value));
        }

        /// <summary>
        /// Set the language using a lang code (e.g: "en" or "es")
        /// </summary>
        /// <param name="languageCode">Code of the language</param>
        public void SetLanguage(string languageCode)
        {
            // For example, "es" becomes "Spanish", which is both shown in the popup and passed to
            // SwapLanguage. An unknown code gives an empty string.
            languageCode = LanguageCodeParse(languageCode);
            popup.value = languageCode;
            DebugX.Log("Language selected: " + languageCode);
            StartCoroutine(SwapLanguage(languageCode));
        }
        /// <summary>
        /// Maps short codes to the full language names that SwapLanguage and I2 take. Any other
        /// input, including a name that is already in full, logs a warning and returns "".
        /// </summary>
        public static string LanguageCodeParse(string languageCode )
        {
            switch(languageCode){

                case "en":
                    return "English";
                case "es":
                    return "Spanish";
                case "fr":
                    return "French";
                case "ru":
                    return "Russian";
                case "la":
                    return "Latvian";
                case "he":
                    return "Hebrew";
                case "ge":
                    return "German";
                case "zh":
                    return "Chinese";

            }
           
            DebugX.LogWarning("Language code not found");
            return "";
        }
        #endregion

        public void OnDownloadAudio()
        {
            if(loadingIcon !=null)
                loadingIcon.SetActive(false);
            DebugX.Log("Audio loaded");
            labelLoadingAudio.text = "Audio Ready";
            DownloadNSaveAudio.Get.onDownloadVoiceOver.RemoveListener(OnDownloadAudio);
            // Both the component's enabled flag and NGUI's IsEnabled are restored, together with
            // the label colour, undoing what Change and SwapLanguage turned off.
            loginButton.enabled = true;
            loginLabel.color = labelEnable;
            loginButton.IsEnabled = true;
            // OnLanguageLoaded is raised only from here, so listeners hear about a language change
            // only after its audio has loaded.
            OnLanguageLoaded.Invoke();
        }

        public UnityEvent OnLanguageLoaded;
        public void OpenRootScene()
        {
            SceneManager.LoadScene("RootScene");
        }
        #region Private Methods

        private IEnumerator SwapLanguage(string lang)
        {
            
            // The language stays English during the 0.4 s wait and only then switches to the
            // chosen one.
            Localization.language = "English";
            // English needs no loading state, so login is re-enabled immediately. Its audio is
            // still requested below.
            if (!lang.Equals("English"))
            {
                labelLoadingAudio.gameObject.SetActive(true);
                labelLoadingAudio.text = "Loading Audio ..";

                loginButton.enabled = false;
                loginLabel.color = labelDisable;
                if (loadingIcon != null)
                    loadingIcon.SetActive(true);
            }

            else
            {
                loginButton.enabled = true;
                loginButton.IsEnabled = true;
            }

            yield return new WaitForSeconds(0.4f);
            Localization.language = lang;
            LocalizationManager.SetLanguageAndCode(lang, LocalizationManager.GetLanguageCode(lang), true, true);
            // The listener is added on every swap and removes itself once it has been called.
            DownloadNSaveAudio.Get.onDownloadVoiceOver.AddListener(OnDownloadAudio);
            DownloadNSaveAudio.Get.LoadLang(DownloadNSaveAudio.Get.LangToIso(lang));
            SetLabel(lang);
        }

        private void SetLabel(string text)
        {
            // The label is optional. Without it, only the popup shows the choice.
            if (label == null) return;

            label.text = text;
        }

        #endregion
    }
}
