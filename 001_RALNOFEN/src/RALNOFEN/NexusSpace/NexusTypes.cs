using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace RALNOFEN.NexusSpace
{
    // How the participant signs in: a Nexus account (email and password) or a participant ID
    public enum LoginType
    {
        nexusAccount,
        nexus,
        pid
    }

    public enum UserType
    {
        guardian,
        professor,
        participant
    }

    // What a login attempt gave, handed to NexusSession.OnLogin
    public class LoginResponse
    {
        public bool loginSuccess;
        public string loginError;
        public bool hasTaskAvailable;
        public bool dataSended;
        public UserType userType;
        public SessionData sessionData;
    }

    // What the login read from the server about the signed-in account
    public struct SessionData
    {
        public string participantId;
        public string parentGuardianId;
        public string tempGuardianStringText;
        public JObject config;
        public List<AdministeredData> administeredDataUsers;
        public List<TeacherGroup> groups;
    }

    // A participant that a guardian or teacher signs in for
    public class AdministeredData
    {
        public string id;
        public string pid;
        public string username;
        public bool isUserHost;
    }

    public class TeacherGroup
    {
        [Serializable]
        public struct basicStruct
        {
            public string id;
            public string name;
        }

        public string id;
        public string participants;
        public basicStruct study;
        public basicStruct organization;
        public basicStruct group;
    }

    // The "profile" of a login reply
    public class CloudProfileData
    {
        public string Id;
        public string Username;
        public List<string> Type;
    }
}
