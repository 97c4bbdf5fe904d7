using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace RALNOFEN.NexusSpace
{
    // The hub of the Nexus client: one object in the scene holds the settings (vars), the transport (requests),
    // the login (session), the participant's memory slots (userSession) and the game session being recorded
    // (sessionData). The app hooks into it through the static actions.
    public class Nexus : MonoBehaviour
    {
        public static Nexus NexusInstance { get; private set; }
        public static NexusGlobalVar vars = new NexusGlobalVar();

        public static Action<string> LoginUserAction;
        public static Action AfterLoginAction;
        public static Action<JObject> ChargeConfig;
        public static Action<Dictionary<string, object>> onLoadServerUserData;
        public static Action DemographicsHaveExtraData;

        [SerializeField] private NexusGlobalVar nexusVars = new NexusGlobalVar();

        public LoginType LoginType = LoginType.nexus;
        // Whether a task configuration sent with a login can be run by this app
        public Func<JObject, bool> checkConfig = config => config != null;

        public NexusRequests requests;
        public NexusSession session;
        public NexusUserSession userSession;
        public NexusSessionData sessionData;

        private void Awake()
        {
            NexusInstance = this;
            vars = nexusVars;

            requests = new NexusRequests();
            session = new NexusSession(null, LoginType);
            userSession = new NexusUserSession();
            sessionData = new NexusSessionData();
        }

        private void OnDestroy()
        {
            if (NexusInstance == this)
            {
                NexusInstance = null;
            }
        }

        public IEnumerator LoadNexusLoginScene()
        {
            var operation = SceneManager.LoadSceneAsync("NexusLogin", LoadSceneMode.Additive);
            while (!operation.isDone)
            {
                yield return null;
            }
        }

        // A guardian or teacher was still signed in from before: they pick the participant again
        public static void UserPreviousLogged(UserType userType)
        {
            Debug.Log($"Nexus: a {userType} is still signed in; a participant is to be picked");
        }

        public static bool UserIsLogged()
        {
            return NexusInstance != null && NexusInstance.session != null && NexusInstance.session.Logged;
        }

        public static void AddExtraDemographicsData(Dictionary<string, object> data)
        {
            NexusInstance.userSession.SetExtraUserData(data);
        }

        // Saves the demographics in the participant's memory slot
        public static void SendDemographicsData()
        {
            NexusInstance.StartCoroutine(NexusInstance.userSession.SaveOnNexus());
        }

        public static void SetGameName(string name)
        {
            NexusInstance.sessionData.SetGameName(name);
        }
    }
}
