/*
 * Signs a user in to the Nexus server and turns the server's JSON replies into session state. Each
 * login starts a coroutine on Nexus.NexusInstance that authenticates through NexusRequests, reads
 * the reply held in nexusRequest.UWebRequest, and copies tokens and ids into NexusGlobalVar and
 * SessionData. Guardian and staff accounts first load the profiles or groups they manage, then
 * pick one through AuthAsAdministered or AuthAsAdministeredTeacher; participant replies go
 * straight to LoadConfig. Outcomes are reported through SendLoginResponse and OnLogin, and
 * response.dataSended marks that the current attempt has already been reported. The refresh
 * coroutines reuse the same parsing to restore an earlier session and report through the
 * constructor's callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Linq;
using UnityEngine.EventSystems;

namespace RALNOFEN.NexusSpace
{
    /// <summary>
    /// Holds one login attempt at a time: the response field is replaced when a new login or
    /// refresh starts, and every coroutine below writes into that shared object.
    /// </summary>
    public class NexusSession
    {
        /// <summary>
        /// Callback from the constructor, invoked only by the refresh paths: true when the restored
        /// session has a task ready, false otherwise.
        /// </summary>
        private UnityAction<bool> onSessionCharged;
        private SessionData sessionData;
        /// <summary>
        /// Result being built for the current attempt; dataSended guards against reporting it
        /// twice, because several branches may try to send it.
        /// </summary>
        private LoginResponse response;
        private NexusRequests nexusRequest;
        private NexusGlobalVar nexusVars;
        /// <summary>
        /// Set true only by the refresh coroutines once they finish, whether they succeed or not.
        /// </summary>
        public bool Loaded;
        /// <summary>
        /// Mirrors the last reported hasTaskAvailable, so a guardian or staff login that reaches
        /// its list also counts as logged.
        /// </summary>
        public bool Logged { get; private set; }
        /// <summary>
        /// Receives each reported LoginResponse, success or failure.
        /// </summary>
        public UnityAction<LoginResponse> OnLogin;

        /// <summary>
        /// Caches the request helper and shared variables from Nexus, so Nexus.NexusInstance must
        /// already exist when a session is built.
        /// </summary>
        public NexusSession(UnityAction<bool> sessionCharged, LoginType loginType = LoginType.nexusAccount)
        {
            onSessionCharged = sessionCharged;
            nexusRequest = Nexus.NexusInstance.requests;
            nexusVars = Nexus.vars;
        }

        /// <summary>
        /// Starts the credential login; the outcome arrives later through OnLogin rather than as a
        /// return value.
        /// </summary>
        public void Login(string username, string password)
        {
            Nexus.NexusInstance.StartCoroutine(NexusLogin(username, password));
        }

        public void Login(string prefix)
        {
            Nexus.NexusInstance.StartCoroutine(NexusLogin(prefix));
        }

        /// <summary>
        /// Resets the response before authenticating so a dataSended flag left by an earlier
        /// attempt cannot suppress this attempt's report.
        /// </summary>
        private IEnumerator NexusLogin(string username, string password)
        {
            response = new LoginResponse();
            response.dataSended = false;

            yield return nexusRequest.Authenticate(username, password);
            // CheckLoginRequest runs as its own coroutine, so this one ends without waiting for
            // the reply to be parsed.
            Nexus.NexusInstance.StartCoroutine(CheckLoginRequest());
        }

        private IEnumerator NexusLogin(string prefix)
        {
            response = new LoginResponse();
            response.dataSended = false;

            yield return nexusRequest.Authenticate(prefix);
            // Unlike the credential path, the PID check is awaited inside this coroutine.
            yield return CheckPIDLoginRequest();
        }

        /// <summary>
        /// Turns the finished authentication request into a report: a request error reports failure
        /// at once; otherwise the body is parsed, and if parsing did not report, LoadConfig
        /// decides; if LoadConfig stays silent too, failure is sent so the attempt still ends with
        /// a report.
        /// </summary>
        private IEnumerator CheckLoginRequest()
        {
            // Reads whatever request nexusRequest.UWebRequest currently holds, so this must run
            // right after the authentication call that filled it.
            UnityWebRequest request = nexusRequest.UWebRequest;
            if (request.isNetworkError || request.error != null)
            {
                Debug.LogWarning("Error While Sending: " + request.error);
                response.loginSuccess = false;
                // Any request error is shown to the user as a credential error, whatever its
                // actual cause.
                response.loginError = "Wrong email or password";
                SendLoginResponse(false);
            }
            else
            {
                yield return ReadServerData(request.downloadHandler.text);
                if (!response.dataSended)
                {
                    LoadConfig();
                    if (!response.dataSended) SendLoginResponse(false);
                }
            }
        }

        /// <summary>
        /// Same flow as CheckLoginRequest for the PID reply, with its own error text and parser.
        /// </summary>
        private IEnumerator CheckPIDLoginRequest()
        {
            UnityWebRequest request = nexusRequest.UWebRequest;
            if (request.isNetworkError || request.error != null)
            {
                Debug.LogWarning("Error While Sending: " + request.error);
                response.loginSuccess = false;
                response.loginError = "PID not valid";
                SendLoginResponse(false);
            }
            else
            {
                yield return ReadPIDServerData(request.downloadHandler.text);
                if (!response.dataSended)
                {
                    LoadConfig();
                    if (!response.dataSended) SendLoginResponse(false);
                }
            }
        }

        /// <summary>
        /// Loads the user's session from the server first, then fires the login hook with the
        /// stored user id and the after-login hook, in that order.
        /// </summary>
        public IEnumerator LoginOnApp()
        {
            yield return Nexus.NexusInstance.userSession.LoadFromServer();

            Nexus.LoginUserAction?.Invoke(NexusGlobalVar.UserId);
            Nexus.AfterLoginAction?.Invoke();
        }

        /// <summary>
        /// Single place that reports a result: marks it sent, attaches the session data, sets
        /// Logged and notifies OnLogin, then refreshes the values held by Nexus's own session data.
        /// </summary>
        private void SendLoginResponse(bool hasTaskAvailable)
        {
            response.dataSended = true;
            response.hasTaskAvailable = hasTaskAvailable;
            // The flag doubles as the logged state, so a failed report also marks this object as
            // not logged.
            Logged = hasTaskAvailable;

            response.sessionData = sessionData;
            OnLogin?.Invoke(response);
            Nexus.NexusInstance.sessionData.UpdateNexusValues();

        }

        /// <summary>
        /// Parses a credential or refresh reply. A missing access_token, profile or instance, or a
        /// profile whose types are empty or lack a known role, reports failure and stops;
        /// refresh_token is optional. Guardians and staff branch off to load what they manage,
        /// while participants continue to ReadServerExtraData, which leaves reporting to the
        /// caller.
        /// </summary>
        private IEnumerator ReadServerData(string requestText)
        {
            // Marks only that the server answered; later failures report with hasTaskAvailable
            // false but leave loginSuccess true, which OnRefreshSession checks to pick a branch.
            response.loginSuccess = true;

            JToken token;
            if (!JObject.Parse(requestText).TryGetValue("access_token", out token))
            {
                Debug.LogWarning("There is no Access Token");
                SendLoginResponse(false);
                yield break;
            }

            NexusGlobalVar.AccessToken = token.Value<string>();

            if (!JObject.Parse(requestText).TryGetValue("profile", out token))
            {
                Debug.LogWarning("Cannot find Profile");
                SendLoginResponse(false);
                yield break;
            }

            JObject profileToken = JObject.Parse(token.ToString());
            if (profileToken == null)
            {
                Debug.LogWarning("There is no Profiles from server.");
                SendLoginResponse(false);
                yield break;
            }

            Debug.Log("Profile: " + profileToken);
            // An empty profile object, {}, yields a new CloudProfileData instead of going through
            // deserialization.
            CloudProfileData profileObj = !profileToken.HasValues ? new CloudProfileData() : JsonConvert.DeserializeObject<CloudProfileData>(profileToken.ToString());

            NexusGlobalVar.UserId = profileObj.Id;
            NexusGlobalVar.UserName = profileObj.Username;

            if (!JObject.Parse(requestText).TryGetValue("refresh_token", out token))
            {
                Debug.LogWarning("There is no Refresh Token");
            }
            else
            {
                NexusGlobalVar.RefreshToken = token.Value<string>();
            }

            if (!JObject.Parse(requestText).TryGetValue("instance", out token))
            {
                Debug.LogWarning("There is no Instance Id");
                SendLoginResponse(false);
                yield break;
            }
            NexusGlobalVar.InstanceId = token.Value<string>();

            // Role checks run in order, so a profile listing both parent_guardian and
            // organization_staff is treated as a guardian.
            if (profileObj.Type != null && profileObj.Type.Count > 0)
            {
                if (profileObj.Type.Contains("parent_guardian"))
                {
                    response.userType = UserType.guardian;
                    sessionData.parentGuardianId = profileObj.Id;
                    sessionData.tempGuardianStringText = requestText;
                    yield return GetAdministeredProfiles();
                    // Reports success only if the profile fetch did not already report; an empty
                    // reply text returns without reporting, so that case still reports true here.
                    if (response.dataSended == false) SendLoginResponse(true);
                    yield break;
                }
                else if (profileObj.Type.Contains("organization_staff"))
                {
                    response.userType = UserType.professor;
                    sessionData.parentGuardianId = profileObj.Id;
                    sessionData.tempGuardianStringText = requestText;
                    yield return GetOrganizationGroups();
                    if (response.dataSended == false) SendLoginResponse(true);
                    yield break;
                }
                else if (!profileObj.Type.Contains("participant"))
                {
                    Debug.LogWarning("Profile Not Found");
                    SendLoginResponse(false);
                    yield break;
                }
            }
            else
            {
                SendLoginResponse(false);
                yield break;
            }

            // Only participant profiles reach here; the caller reports after LoadConfig.
            yield return ReadServerExtraData(requestText);
        }

        /// <summary>
        /// Parses a PID reply: task, config and instance are required, and each missing key reports
        /// failure. The task token's text becomes the participant task id; config is only checked
        /// for presence here and parsed by ReadPIDServerExtraData.
        /// </summary>
        private IEnumerator ReadPIDServerData(string requestText)
        {
            response.loginSuccess = true;

            JToken token;
            if (!JObject.Parse(requestText).TryGetValue("task", out token))
            {
                Debug.LogWarning("There is no task");
                SendLoginResponse(false);
                yield break;
            }
            NexusGlobalVar.ParticipantTaskID = token.ToString();

            if (!JObject.Parse(requestText).TryGetValue("config", out token))
            {
                Debug.LogWarning("There is no config data");
                SendLoginResponse(false);
                yield break;
            }


            if (!JObject.Parse(requestText).TryGetValue("instance", out token))
            {
                Debug.LogWarning("There is no Instance Id");
                SendLoginResponse(false);
                yield break;
            }
            NexusGlobalVar.InstanceId = token.Value<string>();

            // Started rather than awaited; since ReadPIDServerExtraData never yields a value,
            // Unity runs it to the end inside StartCoroutine, so config and hasTaskAvailable are
            // set before this coroutine returns.
            Nexus.NexusInstance.StartCoroutine(ReadPIDServerExtraData(requestText));
        }

        /// <summary>
        /// Fills the participant part of the session from a reply: config, then participantTaskId,
        /// studyId and participantId, stopping with a failure report at the first missing key. On
        /// success it sets hasTaskAvailable but sends nothing, leaving the report to LoadConfig or
        /// the caller.
        /// </summary>
        private IEnumerator ReadServerExtraData(string requestText)
        {
            JToken token;
            if (!JObject.Parse(requestText).TryGetValue("config", out token))
            {
                Debug.LogWarning("Cannot find Config");
                SendLoginResponse(false);
                yield break;
            }

            // JValue text: a JSON null gives an empty string and so an empty config, while a
            // config sent either as an object or as a JSON string parses here.
            if (token.ToString() != "")
            {
                try
                {
                    sessionData.config = JObject.Parse(token.ToString());
                }
                catch
                {
                    // Unparsable config falls back to an empty object rather than failing the
                    // login.
                    sessionData.config = new JObject();
                }
            }
            else
            {
                sessionData.config = new JObject();
            }

            if (sessionData.config == null)
            {
                Debug.LogWarning("There is no Config from server.");
            }
            else
            {
                Debug.Log("Config on task: " + sessionData.config?.ToString());
            }

            if (!JObject.Parse(requestText).TryGetValue("participantTaskId", out token))
            {
                Debug.LogWarning("There is no participant task ID");
                SendLoginResponse(false);
                yield break;
            }
            NexusGlobalVar.ParticipantTaskID = token.Value<string>();

            if (!JObject.Parse(requestText).TryGetValue("studyId", out token))
            {
                Debug.LogWarning("There is no Study ID");
                SendLoginResponse(false);
                yield break;
            }
            NexusGlobalVar.StudyId = token.Value<string>();

            if (!JObject.Parse(requestText).TryGetValue("participantId", out token))
            {
                Debug.LogWarning("There is no Participant ID");
                SendLoginResponse(false);
                yield break;
            }
            sessionData.participantId = token.Value<string>();

            // Reaching this line means every required key was present; checkConfig in LoadConfig
            // still decides whether the task is usable.
            response.hasTaskAvailable = true;
        }

        /// <summary>
        /// PID counterpart of ReadServerExtraData: it needs only config, and when demographicsType
        /// is by_study it takes the study id from inside the config instead of from the top-level
        /// reply.
        /// </summary>
        private IEnumerator ReadPIDServerExtraData(string requestText)
        {
            JToken token;
            if (!JObject.Parse(requestText).TryGetValue("config", out token))
            {
                Debug.LogWarning("Cannot find Config");
                SendLoginResponse(false);
                yield break;
            }

            if (token.ToString() != "")
            {
                try
                {
                    sessionData.config = JObject.Parse(token.ToString());

                }
                catch
                {
                    sessionData.config = new JObject();
                }
            }
            else
            {
                sessionData.config = new JObject();
            }

            if (sessionData.config == null)
            {
                Debug.LogWarning("There is no Config from server.");
            }
            else
            {
                Debug.Log("Config on task: " + sessionData.config?.ToString());
                // If by_study is set but config has no studyId, StudyId keeps its previous value.
                if (Nexus.vars.demographicsType == "by_study")
                {
                    if (sessionData.config.TryGetValue("studyId", out token))
                    {
                        NexusGlobalVar.StudyId = token.ToString();
                    }
                }
            }
            response.hasTaskAvailable = true;
        }

        /// <summary>
        /// Fetches the profiles a guardian administers into sessionData.administeredDataUsers. An
        /// empty reply text returns without reporting, an empty array reports failure, and a filled
        /// array replaces the list, flagging the guardian's own entry with isUserHost.
        /// </summary>
        public IEnumerator GetAdministeredProfiles()
        {
            string data = "";
            // The reply text reaches this coroutine only through OnPOSTFinished; data stays empty
            // unless the event fires during the request, and the listener is removed afterwards so
            // later requests do not write into it.
            UnityAction<string> onFinished = text => data = text;
            nexusRequest.OnPOSTFinished.AddListener(onFinished);
            yield return nexusRequest.Request(new byte[0], nexusVars.urlServer + "/authentication/profile/", "GET", new Dictionary<string, string>
            {
                {"Content-Type", "application/json"},
                {"instance", nexusVars.instance},
                {"access", "parent_guardian"},
                {"Authorization", "Bearer " + NexusGlobalVar.AccessToken},
            });
            nexusRequest.OnPOSTFinished.RemoveListener(onFinished);
            if (data.Equals(""))
                yield break;

            JArray requestProfilesGuardian = JArray.Parse(data);

            if (requestProfilesGuardian.Count == 0)
            {
                SendLoginResponse(false);
                yield break;
            }

            sessionData.administeredDataUsers = new List<AdministeredData>();

            foreach (JObject requestUser in requestProfilesGuardian)
            {
                // Converting to a Dictionary leaves strings as strings and nested objects as
                // JObject, which the casts below expect; pid goes through ToString so a numeric
                // pid such as 42 becomes "42".
                Dictionary<string, object> objValues = requestUser.ToObject<Dictionary<string, object>>();
                string uuid = (string)objValues["id"];
                sessionData.administeredDataUsers.Add(new AdministeredData()
                {
                    id = (string)objValues["id"],
                    pid = objValues["pid"].ToString(),
                    username = (string)objValues["username"],
                    isUserHost = uuid == sessionData.parentGuardianId
                });

            }
        }

        /// <summary>
        /// Staff counterpart of GetAdministeredProfiles: fetches the teacher's groups into
        /// sessionData.groups, with the same handling of an empty reply and an empty array.
        /// </summary>
        public IEnumerator GetOrganizationGroups()
        {
            string data = "";
            UnityAction<string> onFinished = text => data = text;
            nexusRequest.OnPOSTFinished.AddListener(onFinished);
            //If is a organization staff, verify groups
            yield return nexusRequest.Request(new byte[0], nexusVars.urlServer + "/group/teacher_groups/", "GET", new Dictionary<string, string>
            {
                {"Content-Type", "application/json"},
                {"instance", nexusVars.instance},
                {"access", "organization_staff"},
                {"Authorization", "Bearer " + NexusGlobalVar.AccessToken},
            });
            nexusRequest.OnPOSTFinished.RemoveListener(onFinished);
            if (data.Equals(""))
                yield break;

            JArray requestGroup = JArray.Parse(data);
            if (requestGroup.Count == 0)
            {
                SendLoginResponse(false);
                yield break;
            }

            sessionData.groups = new List<TeacherGroup>();

            foreach (JObject groupToken in requestGroup)
            {
                Dictionary<string, object> objValues = groupToken.ToObject<Dictionary<string, object>>();
                // study, organization and group must be JSON objects in each entry, since they are
                // cast to JObject before conversion; participants is kept as raw text.
                sessionData.groups.Add(new TeacherGroup()
                {
                    id = (string)objValues["id"],
                    participants = objValues["participants"].ToString(),
                    study = ((JObject)objValues["study"]).ToObject<TeacherGroup.basicStruct>(),
                    organization = ((JObject)objValues["organization"]).ToObject<TeacherGroup.basicStruct>(),
                    group = ((JObject)objValues["group"]).ToObject<TeacherGroup.basicStruct>()
                });
            }
        }

        /// <summary>
        /// Begins loading one group's participants; the report sent at the end carries
        /// UserType.guardian, and the list lands in administeredDataUsers like a guardian's
        /// profiles.
        /// </summary>
        public void GetParticipantsInGroup(string groupId, string username)
        {
            response.userType = UserType.guardian;
            // Clearing the flag lets this follow-up fetch send a new report after login has
            // already sent one.
            response.dataSended = false;
            Nexus.NexusInstance.StartCoroutine(GetParticipantListInGroup(groupId));
        }
        private IEnumerator GetParticipantListInGroup(string groupId)
        {
            string data = "";
            UnityAction<string> onFinished = text => data = text;
            nexusRequest.OnPOSTFinished.AddListener(onFinished);
            yield return nexusRequest.Request(new byte[0], nexusVars.urlServer + $"/group/teacher_groups/{groupId}/participants/", "GET", new Dictionary<string, string>
            {
                {"Content-Type", "application/json"},
                {"instance", nexusVars.instance},
                {"access", "organization_staff"},
                {"Authorization", "Bearer " + NexusGlobalVar.AccessToken},
            });
            nexusRequest.OnPOSTFinished.RemoveListener(onFinished);
            if (data.Equals(""))
                yield break;

            JArray requestGroup = JArray.Parse(data);
            if (requestGroup.Count == 0)
            {
                SendLoginResponse(false);
                yield break;
            }

            sessionData.administeredDataUsers = new List<AdministeredData>();

            foreach (JObject requestUser in requestGroup)
            {
                Dictionary<string, object> objValues = requestUser.ToObject<Dictionary<string, object>>();
                sessionData.administeredDataUsers.Add(new AdministeredData()
                {
                    id = (string)objValues["id"],
                    username = (string)objValues["username"],
                });
            }

            // Unlike the guardian and staff fetches during login, this coroutine reports success
            // itself.
            if (response.dataSended == false) SendLoginResponse(true);
        }

        /// <summary>
        /// Switches a guardian to play as one administered profile. Choosing the guardian's own id
        /// replays the stored login reply; any other id sets the displayed user and asks the server
        /// for that participant's task.
        /// </summary>
        public void AuthAsAdministered(string participantId, string username, GameObject loadingScreenPanel)
        {
            response.userType = UserType.participant;
            response.dataSended = false;
            if (participantId == sessionData.parentGuardianId)
            {
                Nexus.NexusInstance.StartCoroutine(AuthGuardianAsParticipant(loadingScreenPanel));
            }
            else
            {
                NexusGlobalVar.UserId = participantId;
                NexusGlobalVar.UserName = username;
                Nexus.NexusInstance.StartCoroutine(IEAuthAsAdministered(participantId, loadingScreenPanel));
            }
        }

        /// <summary>
        /// Expects participantData as id!username
        /// </summary>
        /// <param name="participantData"></param>
        /// <param name="username"></param>
        public void AuthAsAdministeredTeacher(string participantData, string username, GameObject loadingScreenPanel)
        {
            // participantData must contain a '!': for "a1!bob", UserId becomes "a1" and "bob" is
            // the username sent to teacher_basic_auth, while the username argument only sets the
            // displayed name.
            string[] splitData = participantData.Split('!');
            response.userType = UserType.participant;
            response.dataSended = false;

            NexusGlobalVar.UserId = splitData[0];
            NexusGlobalVar.UserName = username;
            Nexus.NexusInstance.StartCoroutine(IEAuthAsAdministeredTeacher(splitData[1], loadingScreenPanel));
        }

        /// <summary>
        /// Reuses the guardian's original login reply, kept in tempGuardianStringText, so no
        /// request is made; the loading panel shows while it runs.
        /// </summary>
        private IEnumerator AuthGuardianAsParticipant(GameObject loadingScreenPanel)
        {
            loadingScreenPanel.SetActive(true);
            yield return ReadServerExtraData(sessionData.tempGuardianStringText);
            LoadConfig();
            loadingScreenPanel.SetActive(false);
        }

        /// <summary>
        /// Posts the guardian id, administered id and app id to the guardian task endpoint; the
        /// body uses the instance id from the login reply while the header uses the configured
        /// instance. The reply is read like a participant login and checked by LoadConfig.
        /// </summary>
        public IEnumerator IEAuthAsAdministered(string administeredId, GameObject loadingScreenPanel)
        {
            loadingScreenPanel.SetActive(true);

            NexusGlobalVar nexusStruct = Nexus.vars;
            string appId = nexusStruct.appId;
            string instance = nexusStruct.instance;
            string url = nexusStruct.urlServer + "/authentication/guardian_participant_task/";

            Dictionary<string, object> authData = new Dictionary<string, object>();
            authData.Add("instance", NexusGlobalVar.InstanceId);
            authData.Add("app_id", appId);
            authData.Add("guardian", sessionData.parentGuardianId);
            authData.Add("administered", administeredId);

            string data = "";
            UnityAction<string> onFinished = text => data = text;
            nexusRequest.OnPOSTFinished.AddListener(onFinished);
            yield return nexusRequest.Request(authData, url, "POST", new Dictionary<string, string>
            {
                {"Content-Type", "application/json"},
                {"instance", instance},
                {"Authorization", "Bearer " + NexusGlobalVar.AccessToken},
                {"access", "parent_guardian"}
            });
            nexusRequest.OnPOSTFinished.RemoveListener(onFinished);

            if (data.Equals(""))
            {
                SendLoginResponse(false);
                loadingScreenPanel.SetActive(false);
                yield break;
            }

            yield return ReadServerExtraData(data);
            // Skips LoadConfig when ReadServerExtraData already reported a failure.
            if (!response.dataSended)
                LoadConfig();
            loadingScreenPanel.SetActive(false);
        }

        /// <summary>
        /// Teacher counterpart of IEAuthAsAdministered: logs in the chosen participant by username
        /// with the app's api key under the staff access header, then reads the reply the same way.
        /// </summary>
        public IEnumerator IEAuthAsAdministeredTeacher(string administeredUsername, GameObject loadingScreenPanel)
        {
            loadingScreenPanel.SetActive(true);
            NexusGlobalVar nexusStruct = Nexus.vars;
            string appId = nexusStruct.appId;
            string instance = nexusStruct.instance;
            string url = nexusStruct.urlServer + "/authentication/teacher_basic_auth/";

            Dictionary<string, object> authData = new Dictionary<string, object>();
            authData.Add("instance", instance);
            authData.Add("appId", appId);
            authData.Add("api_key", nexusStruct.apiKey);
            authData.Add("username", administeredUsername);

            string data = "";
            UnityAction<string> onFinished = text => data = text;
            nexusRequest.OnPOSTFinished.AddListener(onFinished);
            yield return nexusRequest.Request(authData, url, "POST", new Dictionary<string, string>
            {
                {"Content-Type", "application/json"},
                {"instance", instance},
                {"Authorization", "Bearer " + NexusGlobalVar.AccessToken},
                {"access", "organization_staff"}
            });
            nexusRequest.OnPOSTFinished.RemoveListener(onFinished);

            if (data.Equals(""))
            {
                loadingScreenPanel.SetActive(false);
                SendLoginResponse(false);
                yield break;
            }

            yield return ReadServerExtraData(data);
            if (!response.dataSended) 
                LoadConfig();

            loadingScreenPanel.SetActive(false);
        }

        /// <summary>
        /// Publishes the session config to Nexus.vars and, when a task is available and
        /// Nexus.NexusInstance.checkConfig accepts it, fires ChargeConfig and reports success as a
        /// participant. Otherwise it sends nothing, and callers such as CheckLoginRequest report
        /// the failure.
        /// </summary>
        public void LoadConfig()
        {
            JObject nexusConfig = sessionData.config;
            // Stored even when no task is available or the config is rejected.
            Nexus.vars.Config = nexusConfig;
            if (response.hasTaskAvailable && Nexus.NexusInstance.checkConfig(nexusConfig))
            {
                Nexus.ChargeConfig?.Invoke(nexusConfig);

                // Prevents a second report when LoadConfig runs again on an attempt that already
                // reported, as in ChargeConfigParticipantUser.
                if (!response.dataSended)
                {
                    response.dataSended = true;
                    response.userType = UserType.participant;
                    SendLoginResponse(true);
                }
            }
        }

        /// <summary>
        /// Clears the values stored by NexusGlobalVar; Logged and response keep their current
        /// values.
        /// </summary>
        public void Logout()
        {
            NexusGlobalVar.DeleteAll();
        }

        /// <summary>
        /// Restores a session from the stored refresh token. With no token or a failed refresh, it
        /// sets Loaded and passes false to the callback; otherwise the reply goes through
        /// CheckLoginRequest like a normal login, and OnRefreshSession routes the result.
        /// </summary>
        private IEnumerator RefreshSession()
        {
            Logged = false;
            string token = NexusGlobalVar.RefreshToken;

            // An empty token means no earlier session was kept.
            if (token.Equals(""))
            {
                Debug.Log("There is no refresh token");
                Loaded = true;
                onSessionCharged?.Invoke(false);
                yield break;
            }

            Debug.Log("User preloaded");

            yield return nexusRequest.RefreshAuthentication(token, nexusVars.urlServer + "/authentication/token/", nexusVars.appId, nexusVars.instance);

            // The login scene is loaded before the refresh result is checked, so it loads on both
            // success and failure.
            yield return Nexus.NexusInstance.LoadNexusLoginScene();

            UnityWebRequest webRequest = nexusRequest.UWebRequest;
            if (webRequest.isNetworkError || webRequest.error != null)
            {
                NexusGlobalVar.Delete("nexusRefreshToken");
                Loaded = true;
                onSessionCharged?.Invoke(false);
                yield break;
            }

            // A fresh response keeps flags from an earlier attempt out of this parse.
            response = new LoginResponse();
            response.dataSended = false;
            yield return CheckLoginRequest();

            // Called directly with the result, not through OnLogin.
            OnRefreshSession(response);
        }

        /// <summary>
        /// Routes a refresh result: guardians and staff are passed to Nexus.UserPreviousLogged and
        /// the callback gets false, while a participant with a task continues in
        /// ChargeConfigParticipantUser. A failed login, or a participant without a task, falls
        /// through without calling the callback or setting Loaded.
        /// </summary>
        private void OnRefreshSession(LoginResponse response)
        {
            // Removes this handler from OnLogin in case it was subscribed there, so one refresh
            // does not also handle a later login.
            Nexus.NexusInstance.session.OnLogin -= OnRefreshSession;
            if (response.loginSuccess)
            {
                switch (response.userType)
                {
                    case UserType.guardian:
                    case UserType.professor:
                        Nexus.UserPreviousLogged(response.userType);
                        onSessionCharged?.Invoke(false);
                        break;
                    case UserType.participant:
                        {
                            if (response.hasTaskAvailable)
                            {
                                Nexus.NexusInstance.StartCoroutine(ChargeConfigParticipantUser());
                                return;
                            }
                        }
                        break;
                }
            }

        }

        public LoginResponse GetLoginResponse()
        {
            return response;
        }

        /// <summary>
        /// Parses the same refresh reply again from nexusRequest.UWebRequest, runs LoadConfig, then
        /// marks the session loaded and passes hasTaskAvailable to the callback.
        /// </summary>
        private IEnumerator ChargeConfigParticipantUser()
        {
            yield return ReadServerData(nexusRequest.UWebRequest.downloadHandler.text);

            LoadConfig();
            Loaded = true;
            Logged = response.hasTaskAvailable;
            onSessionCharged?.Invoke(response.hasTaskAvailable);
        }


        /// <summary>
        /// PID version of the refresh: it sends no request and reads the reply already held by
        /// nexusRequest.UWebRequest, so a PID authentication must have completed first. After
        /// parsing and LoadConfig, it sets Loaded and Logged and passes hasTaskAvailable to the
        /// callback.
        /// </summary>
        private IEnumerator RefreshPIDSession()
        {
            Logged = false;
            Debug.Log("User preloaded");

            UnityWebRequest request = nexusRequest.UWebRequest;
            if (request.isNetworkError || request.error != null)
            {
                Loaded = true;
                onSessionCharged?.Invoke(false);
                yield break;
            }
            Debug.Log("No error sending");

            yield return ReadPIDServerData(request.downloadHandler.text);

            LoadConfig();
            Loaded = true;
            Logged = response.hasTaskAvailable;
            onSessionCharged?.Invoke(response.hasTaskAvailable);
        }
    }
}
