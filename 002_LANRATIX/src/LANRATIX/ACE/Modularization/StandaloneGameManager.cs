/*
 * Keeps one persistent instance across scenes that gathers trial data from the game sessions and
 * writes it to disk. OnEnable subscribes to trial-finish events, whose dictionaries are appended
 * to currentGameData. It also subscribes to game-finish events and the score stage's continue
 * button, and OnDisable removes the same handlers. SaveGameData serializes the collected trials,
 * picks one of two loggers depending on a sign-in check, writes each trial as its own JSON object
 * and clears the list. CloseGame saves and then advances the battery stage.
 */
using UnityEngine;
using LANRATIX.ACE.Games.SAAT;
using LANRATIX.ACE.Games.TNT;
using LANRATIX.ACE.Users;
using LightJson;
using System.IO;
using System.Collections.Generic;
using LANRATIX.ACE.Games.TaskSwitch2;
using Newtonsoft.Json;
using RALNOFEN.IO.Logging;
using RALNOFEN.IO;
using RALNOFEN.Users;
using CaltaTix;
using System.Collections;
using LANRATIX.ACE.Core;

namespace LANRATIX.ACE.Modularization
{
    public class StandaloneGameManager : MonoBehaviour
    {

        /// <summary>
        /// Set by the first instance to wake; later copies destroy their own object.
        /// </summary>
        public static StandaloneGameManager _Instance;

        /// <summary>
        /// Holds one dictionary per finished trial, kept until SaveGameData writes and clears them.
        /// </summary>
        public List<Dictionary<string, object>> currentGameData = new List<Dictionary<string, object>>();
        public Dictionary<string, object> summaryGameData = new Dictionary<string, object>();
        /// <summary>
        /// Holds the Json.NET text of the last saved batch; it is not cleared along with the trial
        /// list.
        /// </summary>
        public string serializedData;

        public enum Language
        {
            English,
            Spanish,
            French,
            Russian,
            Latvian,
            Hebrew,
            German,
            Chinese
        };

        [Tooltip("Name of the scene to redirect to after game finishes, make sure it is added to build")]
        public string redirectAfterGame;

        [SerializeField]
        private string selectedLanguage;

        /// <summary>
        /// Static, so it persists across scenes; it starts at MAX, for which GetTrialData logs an
        /// error.
        /// </summary>
        public static ACETaskType currentTaskType = ACETaskType.MAX;

        /// <summary>
        /// Only the first instance is kept across scene loads; the early return stops a duplicate
        /// from replacing the current user.
        /// </summary>
        private void Awake()
        {
            if (_Instance != null && _Instance != this)
            {
                Destroy(this.gameObject);
                return;
            }
            else
            {
                _Instance = this;
                DontDestroyOnLoad(this.gameObject);
            }

            //Default user for testing purposes
            CreateCustomStandaloneUser();

        }

        /// <summary>
        /// Each subscription has a matching removal in OnDisable; the events are static, so a
        /// handler without one would keep this object referenced.
        /// </summary>
        void OnEnable()
        {
            SAATGame.OnGameFinish += SaveGameData;
            TaskSwitch2Game.OnGameFinish += SaveGameData;
            TNTGame.OnGameFinish += SaveGameData;
            LANRATIX.ACE.Games.SAAT.Session.OnTrialFinish += GetTrialData;
            LANRATIX.ACE.Games.TaskSwitch2.Session.OnTrialFinish += GetTrialData;
            LANRATIX.ACE.Games.TNT.TNTSession.OnTrialFinish += GetTrialData;

            // CloseGame saves again before advancing, writing whatever trials have arrived since
            // the last save.
            LANRATIX.ACE.Games.ScoreStage.OnContinueButtonClicked += CloseGame;

        }

        void OnDisable()
        {
            LANRATIX.ACE.Games.SAAT.SAATGame.OnGameFinish -= SaveGameData;
            LANRATIX.ACE.Games.TaskSwitch2.TaskSwitch2Game.OnGameFinish -= SaveGameData;
            LANRATIX.ACE.Games.TNT.TNTGame.OnGameFinish -= SaveGameData;
            LANRATIX.ACE.Games.SAAT.Session.OnTrialFinish -= GetTrialData;
            LANRATIX.ACE.Games.TaskSwitch2.Session.OnTrialFinish -= GetTrialData;
            LANRATIX.ACE.Games.TNT.TNTSession.OnTrialFinish -= GetTrialData;

            LANRATIX.ACE.Games.ScoreStage.OnContinueButtonClicked -= CloseGame;

        }

        void Update()
        {
        }

        /// <summary>
        /// Create a default standalone user for testing purposes
        /// </summary>
        public void CreateDefaultStandaloneUser()
        {
            // Unlike the custom variant, this also stores English as the selected language text.
            User user = new User("StandaloneUser");
            user.IsLeftHanded = false;
            user.isStandaloneUser = true;
            LANRATIX.ACE.Context.Get().CurrentUser = user;

            selectedLanguage = LanguageCodeParse(Language.English);

        }

        /// <summary>
        /// Create a custom user for testing purposes
        /// </summary>
        /// <param name="username"></param>
        /// <param name="age"></param>
        /// <param name="isLeftHanded"></param>
        /// <param name="languageType"></param>
        public void CreateCustomStandaloneUser(string username = "StandaloneUser", int age = -1, bool isLeftHanded = false, Language languageType = Language.English)
        {
            // Replaces the context's current user. With the defaults, this is a right-handed user
            // with age -1 named StandaloneUser.
            User user = new User(username);
            user.Age = age;
            user.IsLeftHanded = isLeftHanded;
            user.isStandaloneUser = true;
            LANRATIX.ACE.Context.Get().CurrentUser = user;
        }

        /// <summary>
        /// Returns the member's name as text; a value outside the enum logs a warning and returns
        /// an empty string.
        /// </summary>
        private string LanguageCodeParse(Language languageType)
        {
            switch (languageType)
            {
                case Language.English: return "English";
                case Language.Spanish: return "Spanish";
                case Language.French: return "French";
                case Language.Russian: return "Russian";
                case Language.Latvian: return "Latvian";
                case Language.Hebrew: return "Hebrew";
                case Language.German: return "German";
                case Language.Chinese: return "Chinese";
                default:
                    DebugX.LogWarning("Language code not found");
                    return "";
            }
        }

        /// <summary>
        /// Sets English, waits for the end of the frame, then sets the requested language. It then
        /// applies the language and its code through I2 localization and loads audio for the
        /// matching ISO code.
        /// </summary>
        private IEnumerator SwapLanguage(string lang)
        {
            Localization.language = "English";
            yield return new WaitForEndOfFrame();
            Localization.language = lang;
            I2.Loc.LocalizationManager.SetLanguageAndCode(lang, I2.Loc.LocalizationManager.GetLanguageCode(lang), true, true);

            DownloadNSaveAudio.Get.LoadLang(DownloadNSaveAudio.Get.LangToIso(lang));
        }

        /// <summary>
        /// Adds the sender's dictionary itself, not a copy, so later changes by the sender appear
        /// in the saved data.
        /// </summary>
        public void GetTrialData(Dictionary<string, object> trialData)
        {
            var logJson = new JsonObject();
            foreach (var logKV in trialData)
            {
                logJson.Add(logKV.Key, logKV.Value.ToString());
            }
            switch (currentTaskType)
            {
                case ACETaskType.SunAndMoonTask:
                    break;
                case ACETaskType.UFOTask:
                    break;
                case ACETaskType.TriangleTraceTask:
                    break;
                default:
                    Debug.LogError("Could not properly log trial for ACE Task");
                    break;
            }
            currentGameData.Add(trialData);
        }

        /// <summary>
        /// Both branches write one JSON object per trial. Each dictionary is serialized with
        /// Json.NET and reparsed with LightJson for the logger. The list is cleared after
        /// CloseFile, so this method does not write the same trials again.
        /// </summary>
        private void SaveGameData(string taskName, bool isPractice, JsonObject stageInfoJson, JsonObject scriptContextJson)
        {
            Debug.Log("SAVING STANDALONE");
            Debug.Log(JsonConvert.SerializeObject(currentGameData));

            serializedData = JsonConvert.SerializeObject(currentGameData);

            // The general-log branch runs only when the integration instance exists and reports
            // not signed in; a null instance takes the JSON logger branch.
            if (CaltaTix.NexusIntegration.instance != null && !CaltaTix.NexusIntegration.instance.IsNexusSignedIn)
            {
                Debug.Log("Nexus not signed in. Saving to local disc for RALNOFEN upload later.");
                // The practice flag is passed as an extra JsonObject along with the stage info and
                // script context.
                GeneralPartLog logger = LogManager.CreateGeneralLog(taskName, stageInfoJson, scriptContextJson, new JsonObject()
                {
                    { "IsPractice", isPractice },
                });

                foreach (var logKV in currentGameData)
                {
                    var logJson = JsonConvert.SerializeObject(logKV);
                    logger.LogJsonObject(LightJson.Serialization.JsonReader.Parse(logJson));
                }
                logger.CloseFile(false);
                currentGameData.Clear();
            }
            else
            {
                string path = "";
                // The user's permanent log directory is created if absent. The JSON logger uses
                // the run number as its file index and adds practice, run, parameters and script
                // context as extra headers.
                path = LogDirectories.UserPermanentDirectory(PlayerData.LoggingName);
                Debug.Log("Nexus signed in. Converting session and Saving to local disc: " + path);
                JsonLogger logger = new JsonLogger.Builder(ApplicationData.Name, ApplicationData.Version)
                .SetStandardMetadata(taskName)
                .SetFileIndices(new int[] { SettingsMenu.RunNumber })
                .SetAdditionalHeader("IsPractice", isPractice)
                .SetAdditionalHeader("Run", SettingsMenu.RunNumber)
                .SetAdditionalHeader("Parameters", stageInfoJson)
                .SetAdditionalHeader("ScriptContext", scriptContextJson)
                .Build();

                if (!System.IO.Directory.Exists(path))
                {
                    System.IO.Directory.CreateDirectory(path);
                }

                foreach (var logKV in currentGameData)
                {
                    var logJson = JsonConvert.SerializeObject(logKV);
                    logger.WriteJsonObject(LightJson.Serialization.JsonReader.Parse(logJson));
                }

                logger.CloseFile(false);
                currentGameData.Clear();
            }
        }

        /// <summary>
        /// Saves before advancing, so the current trials are written before the next battery stage
        /// begins.
        /// </summary>
        public void CloseGame(string taskName, bool isPractice, JsonObject stageInfoJson, JsonObject scriptContextJson)
        {
            SaveGameData(taskName, isPractice, stageInfoJson, scriptContextJson);
            BatteryManager.AdvanceBatteryStage();
        }
    }
}
