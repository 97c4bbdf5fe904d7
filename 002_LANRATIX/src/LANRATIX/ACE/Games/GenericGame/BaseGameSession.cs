/*
 * Collects one game session's metadata and sends it to a remote store and to a session service.
 * Setup fills SessionData with device, user and game-definition values, and Start stamps the start
 * time. Trials are forwarded through AddTrial and stamped by AddStandardTrialData. Finish adds
 * closing values and returns the upload coroutine. Timer and FPS values are set from outside
 * between trials and are consumed by the next trial record.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LANRATIX.ACE.Core;
using LANRATIX.ACE.Core.FirebaseSyncBuffer;
using LANRATIX.ACE.Core.PlatformSpecifics;
using LANRATIX.ACE.Users;
using LANRATIX.ACE.Utilities;
using UnityEngine;
using SimpleFirebaseUnity;
using SimpleFirebaseUnity.MiniJSON;
using UnityEngine.SceneManagement;

namespace LANRATIX.ACE.Games.GenericGame
{
    public abstract class BaseGameSession<TGameDefType> where TGameDefType : BaseGameDefinition
    {
        /// <summary>
        /// FinishStatus stores the member name via ToString, so renaming a member changes the
        /// stored value.
        /// </summary>
        public enum FinishMode
        {
            Successful = 0,
            Incorrect,
            TimeOut,
            Incomplete,
            Complete,
            RealComplete,
            GameTypeNoComplete,
            AllGamePlayed,
            GameNotStarted,
            Aborted,
            Given_for_finished
        }
        
        /// <summary>
        /// -1 marks a value not yet supplied, and it is sent as-is when nothing was set.
        /// </summary>
        private float _meanFps = -1;
        private float _varianceFps = -1;
        private float _NGUITime = -1;
        private float _NativeTouch = -1;
        private float _differenceNGUI_NT = -1;
        private float _interTrialResponseTime = -1;
        private DateTime _interTrialResponseDateTime;
        private string _version = "standard__131Fke6K";
        protected User User;

        protected Dictionary<string, object> SessionData;

        protected Dictionary<string, object> RCTSessionData;

        protected Dictionary<string, object> GameSettings;

        protected TGameDefType GameDef;

        protected DateTime StartDateTime;
        protected int Trial;
        protected DateTime trialStartDateTime;
        
        private Firebase _firebase;

        /// <summary>
        /// A static field of a generic class, so each closed session type has one copy, shared by
        /// all of its instances.
        /// </summary>
        private static FinishMode _finishMode;

        protected abstract string GameName();

        private string _ID;

        #region Interfaces methods

        public virtual void Setup(User user, TGameDefType gameDef, Firebase firebase)
        {
            // A fresh identifier for each Setup, stored as prefsKey.
            _ID = Guid.NewGuid().ToString();
            User = user;
            GameDef = gameDef;
            _firebase = firebase;
            SessionData = new Dictionary<string, object>();

            //transform the gameSettings json into a dictionary
            GameSettings = Json.Deserialize(JsonUtility.ToJson(gameDef)) as Dictionary<string, object>;
            
            // Removes settings whose values are negative before they are recorded, so GameSettings
            // must already be filled here.
            CheckGameDataToSave(gameDef, ref GameSettings);
            
            // The stored play count for the active scene plus one; for example, 4 earlier plays
            // give sessionNumber 5.
            int playCount = User.GetPlayCountForGame(SceneManager.GetActiveScene().name).PlayCount +1;

            SessionData.Add("sessionNumber", playCount);
            SessionData.Add("prefsKey", _ID);
            SessionData.Add("gameType", GameName());
            SessionData.Add("gameSettings", GameSettings);
            SessionData.Add("deviceDPI", Screen.dpi);
            // Requires the serialized definition to contain a "key" entry, otherwise the
            // dictionary lookup throws.
            SessionData.Add("Key", GameSettings["key"]);
            SessionData.Add("appId", Application.productName);
            SessionData.Add("build", Application.version);
            SessionData.Add("deviceModel", SystemInfo.deviceModel);
            SessionData.Add("deviceType", SystemInfo.deviceType);
            SessionData.Add("graphicsDeviceName", SystemInfo.graphicsDeviceName);
            SessionData.Add("installMode", Application.installMode);
            SessionData.Add("processorCount", SystemInfo.processorCount);
            SessionData.Add("processorFrequency", SystemInfo.processorFrequency);
            SessionData.Add("runtimePlatform", Application.platform);
            SessionData.Add("systemMemorySize", SystemInfo.systemMemorySize);
            // The section comes from the context's current user, not from the user argument.
            SessionData.Add("section", Context.Get().CurrentUser.Section);
            SessionData.Add("touchScreenEnabled", PlatformInfo.IsHandHeld);
            SessionData.Add("participantId", user.Key);
            SessionData.Add("ScreenHeight", Screen.height);
            SessionData.Add("ScreenWidth", Screen.width);
            SessionData.Add("i18n", Application.systemLanguage);
            SessionData.Add("OSVersion", SystemInfo.operatingSystem);
        }

        private void SetupNexusSession()
        {
            // Reads gameType, sessionNumber and section from SessionData, so Setup must have run
            // first.
            CaltaTix.NexusIntegration.instance.StartSession((string) SessionData["gameType"]);

            var sessionData = new Dictionary<string, object>
            {
                { "sessionNumber", SessionData["sessionNumber"] },
                { "section", SessionData["section"] }
            };

            CaltaTix.NexusIntegration.instance.ModifySessionData(sessionData);
        }

        public void SetFinishFlag(FinishMode finishMode)
        {
            _finishMode = finishMode;
        }

        public void SetFingerUsed(bool usedIndex)
        {
            // Overwrites any earlier choice, storing the string "index" or "thumb".
            SessionData["fingerUsed"] = usedIndex ? "index" : "thumb";
        }

        public void SetButtonsPosition(Dictionary<string, Vector2Int> positions)
        {
            var pos = new Dictionary<string, object>();
            var keys = positions.Keys.ToList();

            for (int i = 0; i < keys.Count; i++)
            {
                pos.Add(keys[i], positions[keys[i]]);
            }

            // The positions go into GameSettings, which is then stored again under gameSettings in
            // SessionData.
            GameSettings.UpdateValue("actionButtonsPosition", positions);
            SessionData.UpdateValue("gameSettings", GameSettings);
        }

        public void SetFpsData(float meanFps, float varianceFps)
        {
            _meanFps = meanFps;
            _varianceFps = varianceFps;
        }

        public void SetPracticeIsPass(bool _PracticePass)
        {
            // Replaces the flag if present. Start adds this key with Add, so calling this before
            // Start makes Start throw on the duplicate key.
            if (SessionData.ContainsKey("PracticeApproved"))
                SessionData["PracticeApproved"] = _PracticePass;
            else SessionData.Add("PracticeApproved", _PracticePass);
        }
        public virtual void SetTrialCount(int count)
        {
            // Sets the number that AddStandardTrialData records for the next trial; numbering then
            // counts up from here.
            Trial = count;
        }

        public virtual void Start()
        {
            DebugX.Log("Game session started");
            // The UTC start time; trial times are measured in milliseconds from it.
            StartDateTime = System.DateTime.UtcNow;
            string sessionStarted = StartDateTime.ToString("o");
            // Starts as the string "false", and SetPracticeIsPass later replaces it with a bool.
            SessionData.Add("PracticeApproved", "false");
            SessionData.Add("timeGameplayedUtc", sessionStarted);
        }

        public object GetSessionDataValue(string key)
        {
            object val = null;
            // Missing keys return null instead of throwing.
            if (SessionData.ContainsKey(key))
                val = SessionData[key];
            return val;
        }
        
        /// <summary>
        /// Not an iterator itself: the closing values are written as soon as Finish is called,
        /// while the upload runs only when the returned enumerator is driven, for example by
        /// StartCoroutine. Because is_partial and sessionCompletedUtc are added with Add, Finish
        /// expects one call per Setup.
        /// </summary>
        public IEnumerator Finish()
        {
            DateTime sessionfinished = DateTime.UtcNow;
            string sessionFinished = sessionfinished.ToString("o");
            SessionData.UpdateValue("FinishStatus", _finishMode.ToString());
            // True for an Incomplete finish or for any key other than "Real"; for example, key
            // "Practice" with Successful gives true.
            SessionData.Add("is_partial", _finishMode == FinishMode.Incomplete || !SessionData["Key"].Equals("Real"));
            SessionData.UpdateValue("FPSMean", _meanFps);
            SessionData.UpdateValue("FPSVariance", _varianceFps);
            
            TimeZone localTimeZone = TimeZone.CurrentTimeZone;
            DateTime currentDate = DateTime.Now;
            // The offset for the current local time, so daylight saving is reflected in the hours
            // value, for example 5.5 for a half-hour zone.
            TimeSpan currentOffset = localTimeZone.GetUtcOffset(currentDate);
            SessionData.UpdateValue("clientTimeZone", localTimeZone.StandardName);
            SessionData.UpdateValue("clientTimeZoneOffset", currentOffset.TotalHours);
            SessionData.UpdateValue("timesFinishedGame", Context.Get().CurrentUser.TimesFinishedGame);

            string sessionCompleted = DateTime.UtcNow.ToString("o");
            SessionData.Add("sessionCompletedUtc", sessionCompleted);

            return SaveToServer(_firebase);
        }

        #endregion

        protected void AddTrial(Dictionary<string, object> trialData, string condition = "")
        {
            
            // The condition check is skipped for the default empty string.
            if (condition != "")
                CaltaTix.NexusIntegration.instance.CheckCondition(condition);
            CaltaTix.NexusIntegration.instance.AddTrialData(trialData);
        }

        protected virtual void FormatRCTSessionData()
        {
            User _user = Context.Get().CurrentUser;
            // Reads FinishStatus, PracticeApproved, timesFinishedGame and sessionCompletedUtc from
            // SessionData, so it must run after Start and Finish. Because demographics is added
            // with Add, it expects one call per session.
            GameSettings.Add("demographics", CaltaTix.NexusIntegration.instance.Demographics);
            CaltaTix.NexusIntegration.instance.ModifySessionData(new Dictionary<string, object>{
                {"finishStatus", SessionData["FinishStatus"]},
                {"practiceApproved", SessionData["PracticeApproved"]},
                {"timesFinishedGame", SessionData["timesFinishedGame"]},
                {"sessionCompletedUtc", SessionData["sessionCompletedUtc"]}
            });
            CaltaTix.NexusIntegration.instance.AddSessionValues(
                new Dictionary<string, object>
                {
                    {"is_partial", SessionData["is_partial"]}
                },
                new Dictionary<string, object>
                {
                    {"FPSMean", SessionData["FPSMean"]},
                    {"FPSVariance", SessionData["FPSVariance"]},
                    {"key",SessionData["Key"]},
                    {"touchScreenEnabled",SessionData["touchScreenEnabled"]},
                    {"versionId", _version}
                });
                
            
            // gameSettings in SessionData holds the GameSettings dictionary, so the demographics
            // added above are included here.
            CaltaTix.NexusIntegration.instance.AddCustomSessionData(
                new Dictionary<string, object>
                {
                    {"gameSettings", SessionData["gameSettings"]},
                });
            
        }
        private IEnumerator SaveToServer(Firebase firebase)
        {
            // Testing profiles never upload, and the enumerator then ends at once.
            if (!User.TestingProfile)
            {
                // Session records go under sessions/<user key>.
                Firebase baseFirebase = firebase.Child("sessions").Child(User.Key);
                // If the buffer manager is missing, nothing is pushed and the coroutine ends.
                var pushRoutine = SyncBufferManager.Get()?.Push(baseFirebase, SessionData,
                    operationDefinition: EOperationDefinition.TryUploadOrBuffer);
                if (pushRoutine != null)
                {
                    // Waits for the push to upload or buffer before logging its value.
                    yield return pushRoutine.CoroutineRef;
                    try
                    {
                        DebugX.LogFormat("{0} ({1}) Saved", this.GetType().Name, pushRoutine.Value);
                    }
                    catch (Exception e)
                    {
                        DebugX.LogFormat("Error saving game session to server: {0} ", e);
                        // Rethrows after logging, so the failure reaches whatever is running the
                        // coroutine.
                        throw;
                    }
                }
            }
        }
        
         private void CheckGameDataToSave(TGameDefType gameDef, ref Dictionary<string, object> gameDefData)
        {
            // Entries with negative values are dropped from the saved settings; for example,
            // trialCount -1 is removed. responseWindowInterval is dropped only below -1, so -1
            // itself is kept.
            if (gameDef.trialCount < 0)
                gameDefData.Remove("trialCount");
            if (gameDef.trialResultInterval < 0)
                gameDefData.Remove("trialResultInterval");
            if (gameDef.minStartResponseWI < 0)
                gameDefData.Remove("minStartResponseWI");
            if(gameDef.minimumResponseTimeWindow < 0)
                gameDefData.Remove("minimumResponseTimeWindow");
            if(gameDef.correctStepFactor < 0)
                gameDefData.Remove("correctStepFactor");
            if(gameDef.incorrectStepFactor < 0)
                gameDefData.Remove("incorrectStepFactor");
            if(gameDef.responseWindowInterval < -1)
                gameDefData.Remove("responseWindowInterval");
        }
        
        
        protected void AddStandardTrialData(Dictionary<string, object> trialData)
        {
            // For example, 2.5 seconds after Start gives a time of 2500.
            TimeSpan timeSinceStartDate = DateTime.UtcNow - StartDateTime;
            trialData.Add("time", (int)timeSinceStartDate.TotalMilliseconds);
            trialData.Add("NGUI", _NGUITime);
            trialData.Add("NativeTouch", _NativeTouch);
            trialData.Add("DifferenceNGUI-NT", _differenceNGUI_NT);
            trialData.Add("interTrialResponseTime", _interTrialResponseTime);
            trialData.Add("interTrialResponseDateTime", _interTrialResponseDateTime);
            // Records the current number and increments it below, so the first trial gets the
            // value given to SetTrialCount, or 0.
            trialData.Add("TrialNumber", Trial);
            trialData.Add("FPSMean",SceneMainCompManager.Inst().GetComponentInActiveScenes<SceneMainComp>().GetCumulativeFpsMean());
            trialData.Add("FPSVariance",SceneMainCompManager.Inst().GetComponentInActiveScenes<SceneMainComp>().GetCumulativeFpsVariance());

            Trial++;
            // The timer values are reset, so a trial without new AddTimerData records -1. The
            // inter-trial values are not reset and carry over.
            _NGUITime = -1;
            _NativeTouch = -1;
            _differenceNGUI_NT = -1;
        }

        /// <summary>
        /// This Method is to add Timer units (NGUI Stopwatch, Nativetouch Time, Difference of NGUI and NativeTouch) from the previous Trial Time
        /// </summary>
        /// <param name="NGUI"></param>
        /// <param name="NativeTouch"></param>
        /// <param name="DifferenceNGUI_NT"></param>
        public void AddTimerData(float NGUI, float NativeTouch, float DifferenceNGUI_NT)
        {
            // Consumed and reset by the next AddStandardTrialData.
            _NGUITime = NGUI;
            _NativeTouch = NativeTouch;
            _differenceNGUI_NT = DifferenceNGUI_NT;
        }

        /// <summary>
        /// This Method is to add time from current moment to user's tapped time 
        /// </summary>
        /// <param name="NGUIExtratap"></param>
        /// <param name="DateTimeExtratap"></param>

        public void AddExtraTapTimerData(float NGUIExtratap, DateTime DateTimeExtratap)
        {
           // Kept until replaced, since AddStandardTrialData does not reset these.
           _interTrialResponseTime = NGUIExtratap;
           _interTrialResponseDateTime = DateTimeExtratap;
        }

        public void SetTrialStartDate()
        {
            // Stored in UTC and read back by GetTrialStartDate.
            trialStartDateTime = System.DateTime.UtcNow;
        }

        public DateTime GetTrialStartDate()
        {
            return trialStartDateTime;
        }
    }
}
