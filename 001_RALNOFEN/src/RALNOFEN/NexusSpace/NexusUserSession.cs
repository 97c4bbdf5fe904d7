/*
 * Reads and writes per-participant memory slots on the server: one demographics slot whose type
 * comes from Nexus.vars.demographicsType, and one task_progression slot. LoadFromServer picks a
 * loader by login type and then loads progression data. It reports the demographics through
 * Nexus.onLoadServerUserData. Each GET captures the response body by subscribing to
 * requests.OnPOSTFinished only for the duration of the request. The id of the first slot returned
 * is kept, so later saves PATCH that slot; while the id is empty, a save POSTs and records the new
 * id from the response. With by_study demographics and several slots, the extra slots are kept so
 * MergeStudyDemographicData can merge them and delete them.
 */
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace RALNOFEN.NexusSpace
{
    public class NexusUserSession
    {
        /// <summary>
        /// An empty id means no slot is known; the save methods then POST to create one instead of
        /// PATCHing.
        /// </summary>
        private string demographicsSlotId = "";
        private string progressionSlotId = "";

        public Dictionary<string, object> demographicData;
        public Dictionary<string, object> progressionData;

        /// <summary>
        /// Filled by the last demographics load; LoadFromServer copies it to demographicData only
        /// when it is not empty.
        /// </summary>
        private Dictionary<string, object> temporalDataFromNexus;
        private Dictionary<string, object> temporalProgressionData;

        public bool demographicsAlreadyDownloaded = false;
        /// <summary>
        /// When set, holds every slot the by_study query returned; index 0 is the slot already
        /// loaded, and the others are the ones DeleteDemographicExtraData removes.
        /// </summary>
        public object[] extraDemographicStudyData = null;


        public NexusUserSession()
        {
            demographicData = new Dictionary<string, object>();
            progressionData = new Dictionary<string, object>();
        }

        /// <summary>
        /// Each loader resets temporalDataFromNexus first, so a failed or empty load sends an empty
        /// dictionary to the listeners and leaves demographicData and demographicsAlreadyDownloaded
        /// as they were.
        /// </summary>
        public IEnumerator LoadFromServer()
        {
            if (Nexus.NexusInstance.LoginType == LoginType.nexus)
            {
                yield return LoadFromNexusServer();
            }
            else
            {
                yield return LoadPIDFromNexusServer();
            }
            yield return LoadProgressionData();

            if (temporalDataFromNexus.Count == 0)
            {
                Nexus.onLoadServerUserData?.Invoke(new Dictionary<string, object>());
                yield break;
            }

            Nexus.onLoadServerUserData?.Invoke(temporalDataFromNexus);

            demographicsAlreadyDownloaded = true;
            demographicData = temporalDataFromNexus;
        }

        /// <summary>
        /// Progression data is replaced only when a slot is found; an empty response clears
        /// progressionSlotId, while an empty array leaves the old id in place.
        /// </summary>
        private IEnumerator LoadProgressionData()
        {
            NexusGlobalVar globalVars = Nexus.vars;

            temporalProgressionData = new Dictionary<string, object>();

            object[] args = new List<object>() {
                "/memory/slot/", "task_progression", NexusGlobalVar.ParticipantTaskID,
                globalVars.appId, globalVars.apiKey }.ToArray();

            // Placeholders map to the args array in order, so {2} is ParticipantTaskID; the values
            // are inserted into the query without escaping.
            var requestURL = string.Format("{0}?type={1}&participant_task_id={2}&app_id={3}&api_key={4}", args);

            string data = "";
            var requests = Nexus.NexusInstance.requests;

            // The lambda writes the local data variable; removing the listener after the request
            // keeps it from catching responses to later requests.
            UnityAction<string> storeResponse = (string text) => { data = text; };
            requests.OnPOSTFinished.AddListener(storeResponse);
            yield return requests.Request(
                new byte[0], uri: globalVars.urlServer + requestURL, type: "GET",
                header: new Dictionary<string, string>() {
                    { "Content-Type", "application/json" },
                    { "instance", globalVars.instance } },
                false);
            requests.OnPOSTFinished.RemoveListener(storeResponse);

            if (data.Equals(""))
            {
                progressionSlotId = "";
                yield break;
            }

            // Parsing twice lets the body be either a plain JSON array or an array encoded as a
            // JSON string: a string token converts back to its raw text, and an array token
            // converts to its JSON.
            object[] lcs = JsonConvert.DeserializeObject<object[]>(Convert.ToString(JsonConvert.DeserializeObject(data)));
            
            if (lcs.Length == 0)
                yield break;

            // Only the first slot is used; its "id" becomes the slot id and its "data" object
            // becomes the progression dictionary.
            var dic = JsonConvert.DeserializeObject<Dictionary<string, object>>(Convert.ToString(lcs[0]));
            progressionSlotId = (string)dic["id"];
            temporalProgressionData = JsonConvert.DeserializeObject<Dictionary<string, object>>(Convert.ToString(dic["data"]));
            progressionData = temporalProgressionData;
        }

        /// <summary>
        /// Builds one of three queries. For task_progression there are five args, with {2} =
        /// ParticipantTaskID. For by_study, StudyId becomes {5} and the query uses
        /// participantId={2} and studyId={5} with no type. Otherwise ParticipantTaskID becomes {5}
        /// next to participantId={2}.
        /// </summary>
        private IEnumerator LoadFromNexusServer()
        {
            NexusGlobalVar globalVars = Nexus.vars;

            temporalDataFromNexus = new Dictionary<string, object>();

            bool IsProgressionData = Nexus.vars.demographicsType == "task_progression";
            bool byStudy = Nexus.vars.demographicsType == "by_study";
            List<object> cositas =  new List<object>() {
                "/memory/slot/", Nexus.vars.demographicsType, IsProgressionData? NexusGlobalVar.ParticipantTaskID : NexusGlobalVar.UserId,
                globalVars.appId, globalVars.apiKey};

            if (byStudy)
                cositas.Add(NexusGlobalVar.StudyId);
            else if (!IsProgressionData)
            {
                cositas.Add(NexusGlobalVar.ParticipantTaskID);
            }
            object[] args = cositas.ToArray();

            var requestURL = string.Format(IsProgressionData?
                "{0}?type={1}&participant_task_id={2}&app_id={3}&api_key={4}" :
                (byStudy? "{0}?participantId={2}&app_id={3}&api_key={4}&studyId={5}" :"{0}?type={1}&participantId={2}&app_id={3}&api_key={4}&participant_task_id={5}"), args);

            string data = "";
            var requests = Nexus.NexusInstance.requests;

            UnityAction<string> storeResponse = (string text) => { data = text; };
            requests.OnPOSTFinished.AddListener(storeResponse);
            yield return requests.Request(
                new byte[0], uri: globalVars.urlServer + requestURL, type: "GET",
                header: new Dictionary<string, string>() {
                    { "Content-Type", "application/json" },
                    { "instance", globalVars.instance } },
                false);
            requests.OnPOSTFinished.RemoveListener(storeResponse);

            if (data.Equals(""))
            {
                demographicsSlotId = "";
                yield break;
            }

            object[] lcs = JsonConvert.DeserializeObject<object[]>(Convert.ToString(JsonConvert.DeserializeObject(data)));

            if (lcs.Length == 0)
                yield break;

            var dic = JsonConvert.DeserializeObject<Dictionary<string, object>>(Convert.ToString(lcs[0]));
            demographicsSlotId = (string)dic["id"];
            temporalDataFromNexus = JsonConvert.DeserializeObject<Dictionary<string, object>>(Convert.ToString(dic["data"]));

            // Extra slots are recorded only for by_study and only when more than one slot came
            // back; the whole array is kept, including slot 0.
            if (lcs.Length > 1 & byStudy)
            {
                extraDemographicStudyData = lcs;
                Nexus.DemographicsHaveExtraData?.Invoke();
            }
        }

        /// <summary>
        /// Same flow as LoadFromNexusServer but with pid identifiers. In the by_study case args
        /// grows to eight entries, so {6} is pidUser and {7} is StudyId.
        /// </summary>
        private IEnumerator LoadPIDFromNexusServer()
        {
            NexusGlobalVar globalVars = Nexus.vars;

            temporalDataFromNexus = new Dictionary<string, object>();

            bool IsProgressionData = Nexus.vars.demographicsType == "task_progression";
            bool byStudy = Nexus.vars.demographicsType == "by_study";
            List<object> cosas = new List<object>() {
                "/memory/slot/", Nexus.vars.demographicsType, IsProgressionData? NexusGlobalVar.ParticipantTaskID : NexusGlobalVar.UserId,
                globalVars.appId, globalVars.apiKey};

            if (!IsProgressionData)
            {
                cosas.Add(NexusGlobalVar.ParticipantTaskID);
                if (byStudy)
                {
                    char[] seps = new char[] { '_' };
                    // Keeps everything after the first underscore, so a UserId of "ab_12_x" gives
                    // "12_x"; a UserId with no underscore makes index 1 throw.
                    string pidUser = NexusGlobalVar.UserId.Split(seps, 2)[1];
                    cosas.Add(pidUser);
                    cosas.Add(NexusGlobalVar.StudyId);
                }
            }


            object[] args = cosas.ToArray();

            var requestURL = string.Format(IsProgressionData ?
                "{0}?type={1}&participant_task_id={2}&app_id={3}&api_key={4}" :
                (byStudy ? "{0}?type={1}&pidUser={6}&app_id={3}&api_key={4}&studyId={7}" : "{0}?type={1}&participantId={2}&app_id={3}&api_key={4}&participant_task_id={5}"), args);

            string data = "";
            var requests = Nexus.NexusInstance.requests;

            UnityAction<string> storeResponse = (string text) => { data = text; };
            requests.OnPOSTFinished.AddListener(storeResponse);
            yield return requests.Request(
                new byte[0], uri: globalVars.urlServer + requestURL, type: "GET",
                header: new Dictionary<string, string>() {
                    { "Content-Type", "application/json" },
                    { "instance", globalVars.instance } },
                false);
            requests.OnPOSTFinished.RemoveListener(storeResponse);

            if (data.Equals(""))
            {
                demographicsSlotId = "";
                yield break;
            }

            Debug.Log("<color=green>" + data + "</color>");
            object[] lcs = JsonConvert.DeserializeObject<object[]>(Convert.ToString(JsonConvert.DeserializeObject(data)));

            // For by_study only, an empty result triggers a second query by participantId and
            // participant_task_id, which reuses args {2} and {5}. The loader stops quietly if that
            // query also finds nothing.
            if (lcs.Length == 0)
            {
                if (byStudy)
                {
                    data = "";
                    requestURL = string.Format("{0}?participantId={2}&app_id={3}&api_key={4}&participant_task_id={5}", args);

                    requests.OnPOSTFinished.AddListener(storeResponse);
                    yield return requests.Request(
                        new byte[0], uri: globalVars.urlServer + requestURL, type: "GET",
                        header: new Dictionary<string, string>() {
                            { "Content-Type", "application/json" },
                            { "instance", globalVars.instance } },
                        false);
                    requests.OnPOSTFinished.RemoveListener(storeResponse);
                    if (data.Equals(""))
                        yield break;

                    Debug.Log("<color=yellow>" + data + "</color>");
                    lcs = JsonConvert.DeserializeObject<object[]>(Convert.ToString(JsonConvert.DeserializeObject(data)));

                    if (lcs.Length == 0)
                        yield break;
                }
                else
                    yield break;
            }

            // Unlike the nexus loader, this path never fills extraDemographicStudyData, even when
            // several slots are returned.
            var dic = JsonConvert.DeserializeObject<Dictionary<string, object>>(Convert.ToString(lcs[0]));
            demographicsSlotId = (string)dic["id"];
            temporalDataFromNexus = JsonConvert.DeserializeObject<Dictionary<string, object>>(Convert.ToString(dic["data"]));
        }

        /// <summary>
        /// Merges keys into the progression or demographics dictionary; existing keys are
        /// overwritten, and nothing is sent until a save method runs.
        /// </summary>
        public void SetExtraUserData(Dictionary<string, object> extraData, bool isProgressData = false)
        {
            if (isProgressData)
            {
                foreach (var item in extraData)
                    progressionData[item.Key] = item.Value;
            }
            else
            {
                foreach (var item in extraData)
                    demographicData[item.Key] = item.Value;
            }
        }

        /// <summary>
        /// Writes the participant identifiers under both camelCase and snake_case keys; under pid
        /// login the UserId must contain an underscore, as in the loader.
        /// </summary>
        private void AddEndData()
        {
            demographicData["participantId"] = NexusGlobalVar.UserId;
            demographicData["studyId"] = NexusGlobalVar.StudyId;
            demographicData["participant_task_id"] = NexusGlobalVar.ParticipantTaskID;
            demographicData["config"] = Nexus.vars.Config;

            if(Nexus.NexusInstance.LoginType == LoginType.pid)
            {
                char[] seps = new char[] { '_' };
                string pidUser = NexusGlobalVar.UserId.Split(seps, 2)[1];
                demographicData["pidUser"] = pidUser;
            }

            demographicData["study_id"] = NexusGlobalVar.StudyId;
            demographicData["participant_id"] = NexusGlobalVar.UserId;
        }

        /// <summary>
        /// ConfigureData adds the pid fields into the same dictionary, and returns null for a login
        /// type other than nexus or pid. The slot id decides the verb: POST when empty, with
        /// UpdateSlotId storing the returned id, otherwise PATCH to that slot's URL.
        /// </summary>
        public IEnumerator SaveOnNexus()
        {
            AddEndData();
            NexusGlobalVar globalVars = Nexus.vars;

            Debug.Log("Saving on NexusSpace...");

            Dictionary<string, object> args = new Dictionary<string, object>();
            args.Add("api_key", globalVars.apiKey);
            args.Add("app_id", globalVars.appId);
            args.Add("instance", NexusGlobalVar.InstanceId);
            args.Add("type", Nexus.vars.demographicsType);
            args.Add("data", demographicData);

            args = ConfigureData(args);

            var requests = Nexus.NexusInstance.requests;

            if (demographicsSlotId.Equals(""))
            {
                requests.OnPOSTFinished.AddListener(UpdateSlotId);
                yield return requests.Request(args, uri: globalVars.urlServer + "/memory/slot/", type: "POST",
                header: new Dictionary<string, string>() { { "instance", globalVars.instance} }, true);
                requests.OnPOSTFinished.RemoveListener(UpdateSlotId);
            }
            else
            {
                yield return requests.Request(args, uri: globalVars.urlServer + "/memory/slot/" + demographicsSlotId + "/", type: "PATCH",
                header: new Dictionary<string, string>() { { "instance", globalVars.instance} }, true);
            }
        }

        /// <summary>
        /// Mirrors SaveOnNexus for the task_progression slot, stamping the same identifier keys
        /// directly into progressionData before sending.
        /// </summary>
        public IEnumerator SaveProgressionOnNexus()
        {
            NexusGlobalVar globalVars = Nexus.vars;

            Dictionary<string, object> args = new Dictionary<string, object>();

            progressionData["participantId"] = NexusGlobalVar.UserId;
            progressionData["studyId"] = NexusGlobalVar.StudyId;
            progressionData["participant_task_id"] = NexusGlobalVar.ParticipantTaskID;
            progressionData["config"] = Nexus.vars.Config;

            progressionData["study_id"] = NexusGlobalVar.StudyId;
            progressionData["participant_id"] = NexusGlobalVar.UserId;

            args.Add("api_key", globalVars.apiKey);
            args.Add("app_id", globalVars.appId);
            args.Add("instance", NexusGlobalVar.InstanceId);
            args.Add("type", "task_progression");
            args.Add("data", progressionData);

            args = ConfigureData(args);

            var requests = Nexus.NexusInstance.requests;

            if (progressionSlotId.Equals(""))
            {
                requests.OnPOSTFinished.AddListener(UpdateProgressSlotId);
                yield return requests.Request(args, uri: globalVars.urlServer + "/memory/slot/", type: "POST",
                header: new Dictionary<string, string>() { { "instance", globalVars.instance } }, true);
                requests.OnPOSTFinished.RemoveListener(UpdateProgressSlotId);
            }
            else
            {
                yield return requests.Request(args, uri: globalVars.urlServer + "/memory/slot/" + progressionSlotId + "/", type: "PATCH",
                header: new Dictionary<string, string>() { { "instance", globalVars.instance } }, true);
            }
        }


        /// <summary>
        /// Unlike the static NexusSessionData.ConfigureData, this one adds task and participant_id
        /// to the given dictionary instead of wrapping it, so api_key stays at the top level.
        /// </summary>
        private Dictionary<string, object> ConfigureData(Dictionary<string, object> data)
        {
            if (Nexus.NexusInstance.LoginType == LoginType.nexus)
                return data;
            else if (Nexus.NexusInstance.LoginType == LoginType.pid)
            {
                data.Add("task", NexusGlobalVar.ParticipantTaskID);
                data.Add("participant_id", NexusGlobalVar.UserId);
                return data;
            }
            return null;
        }

        /// <summary>
        /// Expects the response body to be a JSON object with a string "id"; it handles every
        /// OnPOSTFinished event raised while subscribed.
        /// </summary>
        private void UpdateSlotId(string data)
        {
            Dictionary<string, object> dic = JsonConvert.DeserializeObject<Dictionary<string, object>>(data);
            demographicsSlotId = (string)dic["id"];
        }
        private void UpdateProgressSlotId(string data)
        {
            Dictionary<string, object> dic = JsonConvert.DeserializeObject<Dictionary<string, object>>(data);
            progressionSlotId = (string)dic["id"];
        }

        /// <summary>
        /// Hands the chosen data to Nexus for merging and sending, and marks it as the loaded data.
        /// It waits one frame and then deletes the extra slots.
        /// </summary>
        public IEnumerator MergeStudyDemographicData(Dictionary<string, object> correctData)
        {
            Nexus.AddExtraDemographicsData(correctData);
            Nexus.SendDemographicsData();

            temporalDataFromNexus = correctData;

            yield return null;

            yield return DeleteDemographicExtraData();
        }

        private IEnumerator DeleteDemographicExtraData()
        {
            NexusGlobalVar globalVars = Nexus.vars;

            var requests = Nexus.NexusInstance.requests;

            // BORRADO DE LOS SLOTS EXTRAS
            string endPoint = $"?app_id={globalVars.appId}&api_key={globalVars.apiKey}";
            // Starts at 1 so slot 0, the one demographicsSlotId came from, survives. The slots are
            // deleted one after another, and extraDemographicStudyData must have been set by a
            // by_study load first.
            for (int i = 1; i < extraDemographicStudyData.Length; i++)
            {
                Dictionary<string, object> slotData = JsonConvert.DeserializeObject<Dictionary<string, object>>(Convert.ToString(extraDemographicStudyData[i]));
                string slotId = (string)slotData["id"];

                yield return requests.Request(new byte[0], uri: globalVars.urlServer + "/memory/slot/" + slotId + "/" + endPoint, type: "DELETE",
                header: new Dictionary<string, string>() { { "instance", globalVars.instance } }, false);
            }
        }
    }
}
