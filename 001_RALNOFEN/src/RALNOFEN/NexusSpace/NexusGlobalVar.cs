using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace RALNOFEN.NexusSpace
{
    // The Nexus settings of this app (instance fields, set on the Nexus object of the scene: no fixed address)
    // and the signed-in participant's values (static, kept in PlayerPrefs so that they outlive the app).
    [Serializable]
    public class NexusGlobalVar
    {
        public const string saveDataEndPoint = "/game/session/";

        private const string AccessTokenKey = "nexusAccessToken";
        private const string RefreshTokenKey = "nexusRefreshToken";
        private const string UserIdKey = "nexusUserId";
        private const string UserNameKey = "nexusUserName";
        private const string InstanceIdKey = "nexusInstanceId";
        private const string ParticipantTaskIDKey = "nexusParticipantTaskID";
        private const string StudyIdKey = "nexusStudyId";
        private const string TempSessionDataKey = "TempSessionData";

        private static readonly string[] AllKeys =
        {
            AccessTokenKey, RefreshTokenKey, UserIdKey, UserNameKey, InstanceIdKey, ParticipantTaskIDKey, StudyIdKey,
            TempSessionDataKey
        };

        // Base URL of the Nexus web API
        public string urlServer;
        public string instance;
        public string appId;
        public string apiKey;
        // The memory slot type of the demographics: "by_study", "task_progression" or another slot type
        public string demographicsType;
        // The task configuration sent with the last login
        [NonSerialized] public JObject Config;

        public static string AccessToken { get => PlayerPrefs.GetString(AccessTokenKey); set => PlayerPrefs.SetString(AccessTokenKey, value); }
        public static string RefreshToken { get => PlayerPrefs.GetString(RefreshTokenKey); set => PlayerPrefs.SetString(RefreshTokenKey, value); }
        public static string UserId { get => PlayerPrefs.GetString(UserIdKey); set => PlayerPrefs.SetString(UserIdKey, value); }
        public static string UserName { get => PlayerPrefs.GetString(UserNameKey); set => PlayerPrefs.SetString(UserNameKey, value); }
        public static string InstanceId { get => PlayerPrefs.GetString(InstanceIdKey); set => PlayerPrefs.SetString(InstanceIdKey, value); }
        public static string ParticipantTaskID { get => PlayerPrefs.GetString(ParticipantTaskIDKey); set => PlayerPrefs.SetString(ParticipantTaskIDKey, value); }
        public static string StudyId { get => PlayerPrefs.GetString(StudyIdKey); set => PlayerPrefs.SetString(StudyIdKey, value); }

        // The session being recorded, kept so that an interrupted session can be continued (null if none)
        public static Dictionary<string, object> TempSessionData
        {
            get => PlayerPrefs.HasKey(TempSessionDataKey)
                ? JsonConvert.DeserializeObject<Dictionary<string, object>>(PlayerPrefs.GetString(TempSessionDataKey))
                : null;
            set
            {
                if (value == null)
                {
                    Delete(TempSessionDataKey);
                }
                else
                {
                    PlayerPrefs.SetString(TempSessionDataKey, JsonConvert.SerializeObject(value));
                }
            }
        }

        public static void Delete(string key)
        {
            PlayerPrefs.DeleteKey(key);
        }

        public static void DeleteAll()
        {
            foreach (string key in AllKeys)
            {
                Delete(key);
            }
        }
    }
}
