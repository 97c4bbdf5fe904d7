/*
 * Builds the nested dictionary payload for one gameplay session and posts it to the server. The
 * constructor puts ClientData, SessionData and Details into Session. It restores those parts from
 * NexusGlobalVar.TempSessionData when a snapshot exists. DetailsInitialize then appends a fresh
 * measurement whose results list collects the trials passed to AddNewTrial. CreateNewMeasurement
 * closes a non-empty measurement, hands Session to TempSessionData and opens the next one.
 * SendSessionData adds end-of-session device data, reshapes the payload for the login type, logs
 * it with every api_key masked and posts it. It then replaces Nexus's active sessionData with a
 * new instance and deletes TempSessionData.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO.Compression;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;

namespace RALNOFEN.NexusSpace
{
    public class NexusSessionData
    {
        private string sessionId;
        protected DateTime StartDateTime;

        /// <summary>
        /// Session is the top-level payload; the three dictionaries below are stored inside it as
        /// objects, so later writes to them are part of what ConfigureData sends.
        /// </summary>
        protected Dictionary<string, object> Session;
        protected Dictionary<string, object> SessionData;
        protected Dictionary<string, object> ClientData;
        protected Dictionary<string, object> Details;
        protected List<Dictionary<string, object>> measurements;
        /// <summary>
        /// Stored as SessionData["CustomData"] by DetailsInitialize; AddCustomDataSessionData
        /// writes into it.
        /// </summary>
        protected Dictionary<string, object> CustomSessionData;

        private string gameName;
        /// <summary>
        /// measurement is always the last entry of measurements, and results is the same list
        /// object held in measurement["results"], so AddNewTrial lands in the current measurement
        /// without looking it up.
        /// </summary>
        protected Dictionary<string, object> measurement;
        protected List<Dictionary<string, object>> results;

        private void Init()
        {
            Session = new Dictionary<string, object>();
            SessionData = new Dictionary<string, object>();
            ClientData = new Dictionary<string, object>();
            Details = new Dictionary<string, object>();
            measurements = new List<Dictionary<string, object>>();
        }

        /// <summary>
        /// Must run after SessionData, Details and measurements exist, because it writes into all
        /// three; each call appends one more empty measurement, and any CustomData restored from
        /// TempSessionData is replaced by an empty dictionary.
        /// </summary>
        protected void DetailsInitialize()
        {
            CustomSessionData = new Dictionary<string, object>();
            SessionData["CustomData"] = CustomSessionData;

            measurement = new Dictionary<string, object>();
            results = new List<Dictionary<string, object>>();

            measurements.Add(measurement);
            measurement["measurement_unit"] = "N/A";
            measurement["results"] = results;

            // gameName is still null on a fresh instance until SetGameName is called.
            Details["gameType"] = gameName;
            Details["measurements"] = measurements;
        }

        public void SetGameName(string name)
        {
            gameName = name;
            Details["gameType"] = gameName;
        }

        /// <summary>
        /// Only the current (last) measurement is renamed; earlier measurements keep their unit.
        /// </summary>
        public void set_measurement_unit_name(string name)
        {
            measurement["measurement_unit"] = name;
        }

        public void CreateNewMeasurement()
        {
            // With no trials recorded the call does nothing, so repeated calls never stack empty
            // measurements.
            if (results.Count > 0)
            {
                // Stores a copy of the finished trial list in the closed measurement before the
                // results field is pointed at a new list.
                measurement["results"] = new List<Dictionary<string, object>>(results);

                // Publishes the current payload so a NexusSessionData constructed afterwards takes
                // the restore branch of the constructor.
                NexusGlobalVar.TempSessionData = Session;
                measurement = new Dictionary<string, object>();
                results = new List<Dictionary<string, object>>();

                measurements.Add(measurement);
                measurement["measurement_unit"] = "N/A";
                measurement["results"] = results;
            }
        }

        /// <summary>
        /// Writes the default SessionData entries; sessionNumber 0, practiceApproved true and
        /// finishStatus "Successful" are what is sent unless ModifySessionValues overwrites them.
        /// </summary>
        private void AddInitialSessionData()
        {
            NexusGlobalVar vars = Nexus.vars;

            StartDateTime = DateTime.UtcNow;
            // The round-trip "o" format keeps fractional seconds and the UTC marker, so the server
            // can parse the start time without guessing a zone.
            SessionData["timeGameplayedUtc"] = StartDateTime.ToString("o");
            SessionData["participantTaskId"]= NexusGlobalVar.ParticipantTaskID;

            SessionData["participantId"] = NexusGlobalVar.UserId;
            SessionData["studyId"] = NexusGlobalVar.StudyId;
            SessionData["appId"] = vars.appId;
            SessionData["sessionId"] = sessionId;
            SessionData["sessionNumber"] = 0;
            SessionData["practiceApproved"] = true;
            SessionData["section"] = "NA";
            SessionData["finishStatus"] = "Successful";
            SessionData["timesFinishedGame"] = -1;
            SessionData["age"] = -1;
            SessionData["handedness"] = "NA";
        }

        private void AddInitialClientData()
        {
            ClientData["touchScreenEnabled"] = false;
            ClientData["versionId"] = "standard";
            ClientData["FPSMean"] = -1;
            ClientData["FPSVariance"] = -1;
            ClientData["key"] = "real";
        }

        public NexusSessionData()
        {
            Init();

            NexusGlobalVar vars = Nexus.vars;

            // A new GUID per instance, but it only reaches the payload through
            // AddInitialSessionData; a SessionData restored from TempSessionData keeps the
            // sessionId it already had.
            sessionId = System.Guid.NewGuid().ToString();
            StartDateTime = DateTime.UtcNow;

            Session["instance_code"] = vars.instance;
            Session["api_key"] = vars.apiKey;

            // Each part is restored independently, and a failed part falls back on its own:
            // ClientData is rebuilt with defaults, SessionData keeps the dictionary from Init and
            // receives defaults, and Details and measurements become empty.
            if (NexusGlobalVar.TempSessionData != null)
            {
                Dictionary<string, object> lastSessionData = NexusGlobalVar.TempSessionData;

                try { ClientData = JsonConvert.DeserializeObject<Dictionary<string, object>>(lastSessionData["ClientData"].ToString()); }
                catch { ClientData = new Dictionary<string, object>(); AddInitialClientData(); }

                try { SessionData = JsonConvert.DeserializeObject<Dictionary<string, object>>(lastSessionData["SessionData"].ToString()); }
                catch { AddInitialSessionData(); }

                try { Details = JsonConvert.DeserializeObject<Dictionary<string, object>>(lastSessionData["details"].ToString()); }
                catch { Details = new Dictionary<string, object>(); }

                // measurements is read from inside the restored Details; if Details has no
                // "measurements" key the lookup throws and the catch starts an empty list.
                try { measurements = JsonConvert.DeserializeObject<List<Dictionary<string, object>>>(Details["measurements"].ToString()); }
                catch { measurements = new List<Dictionary<string, object>>(); }

            }
            else
            {
                AddInitialSessionData();
                AddInitialClientData();
            }

            // Re-links Details to the live measurements list, which DetailsInitialize then appends
            // to.
            Details["measurements"] = measurements;

            Session["ClientData"] = ClientData;
            Session["SessionData"] = SessionData;
            Session["details"] = Details;

            Session["is_partial"] = false;

            DetailsInitialize();
        }

        /// <summary>
        /// The constructor reads these identifiers once, so this re-copies them from the globals
        /// when login or study values have changed since the instance was built.
        /// </summary>
        public void UpdateNexusValues()
        {
            Session["instance_code"] = Nexus.vars.instance;
            Session["api_key"] = Nexus.vars.apiKey;
            Session["is_partial"] = false;

            SessionData["participantTaskId"] = NexusGlobalVar.ParticipantTaskID;
            SessionData["participantId"] = NexusGlobalVar.UserId;
            SessionData["studyId"] = NexusGlobalVar.StudyId;
            SessionData["appId"] = Nexus.vars.appId;
        }

        /// <summary>
        /// Called by both SendSessionData overloads right before sending; every call overwrites the
        /// same keys with current values.
        /// </summary>
        public void AddEndData()
        {
            TimeZone curTimeZone = TimeZone.CurrentTimeZone;
            // The offset is taken at the current local time, so it includes daylight saving; a
            // zone at UTC+5:30 gives a clientTimeZoneOffset of 5.5.
            TimeSpan ts = curTimeZone.GetUtcOffset(DateTime.Now);
            SessionData["sessionCompletedUtc"] = DateTime.UtcNow.ToString("o");

            ClientData["OSVersion"] = SystemInfo.operatingSystem;
            ClientData["screenHeight"] = Screen.height;
            ClientData["screenWidth"] = Screen.width;
            ClientData["clientTimeZone"] = curTimeZone.StandardName;
            ClientData["clientTimeZoneOffset"] = ts.TotalHours;
            ClientData["graphicsDeviceName"] = SystemInfo.graphicsDeviceName;
            ClientData["processorFrequency"] = SystemInfo.processorFrequency;
            ClientData["runtimePlatform"] = Enum.GetName(typeof(RuntimePlatform), Application.platform);
            ClientData["i18n"] = Enum.GetName(typeof(SystemLanguage), Application.systemLanguage);

            ClientData["processorCount"] = SystemInfo.processorCount;
            ClientData["systemMemorySize"] = SystemInfo.systemMemorySize;

            ClientData["installMode"] = Application.installMode;
            ClientData["build"] = Application.version;
            ClientData["deviceDPI"] = Screen.dpi;
            ClientData["deviceModel"] = SystemInfo.deviceModel;
            ClientData["deviceType"] = Enum.GetName(typeof(DeviceType), SystemInfo.deviceType);
        }

        /// <summary>
        /// Writes top-level Session keys, so a key such as "SessionData" or "api_key" in extraData
        /// replaces that whole entry.
        /// </summary>
        public void AddExtraSessionData(Dictionary<string, object> extraData)
        {
            foreach (var item in extraData)
            {
                Session[item.Key] = item.Value;
            }
        }

        public void AddExtraClientData(Dictionary<string, object> extraData)
        {
            foreach (var item in extraData)
            {
                ClientData[item.Key] = item.Value;
            }
        }

        public void ModifySessionValues(Dictionary<string, object> extraData)
        {
            foreach (var item in extraData)
            {
                SessionData[item.Key] = item.Value;
            }
        }

        public void AddCustomDataSessionData(Dictionary<string, object> extraData)
        {
            foreach (var item in extraData)
            {
                CustomSessionData[item.Key] = item.Value;
            }
        }

        public void AddCustomDataMeasurementData(Dictionary<string, object> extraData)
        {
            // Replaces any earlier CustomData of the current measurement with the caller's
            // dictionary object itself; a measurement opened later by CreateNewMeasurement starts
            // without one.
            measurement["CustomData"] = extraData;
        }

        /// <summary>
        /// Coroutine: the reset runs after the request coroutine finishes, whatever its outcome,
        /// and only the callback sees the server's response.
        /// </summary>
        public IEnumerator SendSessionData(System.Action<RALNOFEN.Web.WebRequestResponseWithHandler> callback = null)
        {
            AddEndData();

            Dictionary<string, object> finalSessionData = ConfigureData(Session);
            Debug.Log(SerializeForLog(finalSessionData));

            yield return Nexus.NexusInstance.requests.Request(
                data: finalSessionData,
                uri: Nexus.vars.urlServer + NexusGlobalVar.saveDataEndPoint,
                type: "POST",
                header: null,
                useJSON: true,
                callback: callback);

            // After this the instance is no longer Nexus's active sessionData; further calls on it
            // do not reach the next send.
            ResetSessionData();
            NexusGlobalVar.Delete("TempSessionData");
        }

        /// <summary>
        /// When no user is logged in, the participant identifiers are first taken from the user's
        /// stored "NexusConfig" object, and the user session is loaded from the server before the
        /// send. If that config is missing, the callback gets a 401 ConnectionError response and
        /// nothing is sent or reset.
        /// </summary>
        public IEnumerator SendSessionData(RALNOFEN.Users.UserData userData, System.Action<RALNOFEN.Web.WebRequestResponseWithHandler> callback = null)
        {
            if (!Nexus.UserIsLogged())
            {
                LightJson.JsonObject nexusConfigObj = (LightJson.JsonObject)userData.GetJsonValue("NexusConfig", LightJson.JsonValue.Null);
                if ((LightJson.JsonValue)nexusConfigObj == LightJson.JsonValue.Null)
                {
                    callback?.Invoke(new Web.WebRequestResponseWithHandler(401, $"Unable to load nexus config for {userData.UserName}.", UnityWebRequest.Result.ConnectionError));
                    yield break;
                }
                // These globals feed ConfigureData's pid wrapper and the URLs built by the
                // user-session load that follows.
                NexusGlobalVar.UserId = (string)nexusConfigObj["NexusUserID"];
                NexusGlobalVar.StudyId = (string)nexusConfigObj["NexusStudyID"];
                NexusGlobalVar.ParticipantTaskID = (string)nexusConfigObj["NexusParticipantTaskID"];

                yield return Nexus.NexusInstance.userSession.LoadFromServer();
            }

            AddEndData();

            Dictionary<string, object> finalSessionData = ConfigureData(Session);
            Debug.Log(SerializeForLog(finalSessionData));

            yield return Nexus.NexusInstance.requests.Request(
                data: finalSessionData,
                uri: Nexus.vars.urlServer + NexusGlobalVar.saveDataEndPoint,
                type: "POST",
                header: null,
                useJSON: true,
                callback: callback);

            ResetSessionData();
            NexusGlobalVar.Delete("TempSessionData");
        }

        public void AddNewTrial(Dictionary<string, object> trial)
        {
            results.Add(trial);
        }

        /// <summary>
        /// Chooses the payload shape by login type: nexus sends Session unchanged, pid wraps it
        /// under "data" next to task, participant_id and api_key, and any other login type yields
        /// null.
        /// </summary>
        public static Dictionary<string, object> ConfigureData(Dictionary<string, object> data)
        {
            if (Nexus.NexusInstance.LoginType == LoginType.nexus)
                return data;
            else if (Nexus.NexusInstance.LoginType == LoginType.pid)
                return new Dictionary<string, object>
            {
                {"task", NexusGlobalVar.ParticipantTaskID },
                {"participant_id", NexusGlobalVar.UserId },
                {"api_key", Nexus.vars.apiKey },
                {"data", data }
            };
            return null;
        }

        /// <summary>
        /// JSONPath "$..api_key" matches the key at every depth, so in the pid shape both the
        /// wrapper's key and the nested Session key are masked. The matches are collected with
        /// ToList before any value is replaced. A null payload is logged as "null".
        /// </summary>
        private static string SerializeForLog(Dictionary<string, object> data)
        {
            if (data == null)
                return JsonConvert.SerializeObject(data);

            JToken token = JToken.FromObject(data);
            foreach (JProperty property in token.SelectTokens("$..api_key").Select(t => t.Parent).OfType<JProperty>().ToList())
                property.Value = "***";
            return token.ToString(Formatting.None);
        }

        private void ResetSessionData()
        {
            Nexus.NexusInstance.sessionData = new NexusSessionData();
            // An empty or null game name is passed on as "_".
            Nexus.SetGameName(string.IsNullOrEmpty(gameName)? "_" : gameName);
        }
    }
}
