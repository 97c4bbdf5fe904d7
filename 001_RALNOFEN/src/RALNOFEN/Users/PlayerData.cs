/*
 * Keeps the device's user list and routes value reads and writes to the logged-in user, or to a
 * default user while no one is logged in. Each UserData is loaded lazily from its JSON file under
 * the data root and is loaded again whenever that root changes, so a changed root never serves
 * values from the old root's file. LogIn and LogOut save the outgoing user before switching, so
 * values set so far land in that user's file. GlobalData uses the same lazy loading for
 * device-wide values.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LightJson;
using RALNOFEN.IO;
using UnityEngine;

namespace RALNOFEN.Users
{
    // The users of this device and the logged-in user's values, kept as files under Application.persistentDataPath:
    //   Users/<user name>.json  one file per user
    //   DefaultUser.json        the values used while no user is logged in
    //   GlobalData.json         values of the device itself
    public static class PlayerData
    {
        public const string DefaultUserName = "Default";
        private const string UsersDirectory = "Users";

        private static UserData defaultUser;
        private static string defaultUserRoot;
        private static UserData currentUser;

        private static UserData DefaultUser
        {
            get
            {
                // Comparing the cached root with the current one makes a changed root reload the
                // default user from the new root's DefaultUser.json instead of keeping the old
                // object.
                if (defaultUser == null || defaultUserRoot != IO.DataManagement.RootDirectory)
                {
                    defaultUserRoot = IO.DataManagement.RootDirectory;
                    defaultUser = new UserData(DefaultUserName, DefaultUserName,
                        Path.Combine(IO.DataManagement.RootDirectory, "DefaultUser.json"));
                    defaultUser.Deserialize();
                }

                return defaultUser;
            }
        }

        /// <summary>
        /// A null currentUser means no one is logged in, so every getter and setter below falls
        /// through to the default user.
        /// </summary>
        private static UserData Current => currentUser ?? DefaultUser;

        public static string UserName => Current.UserName;

        // The name the user's logs carry: the logging name, or the user name if there is none
        public static string LoggingName =>
            string.IsNullOrEmpty(Current.LoggingName) ? Current.UserName : Current.LoggingName;

        public static class GlobalData
        {
            private static UserData data;
            private static string dataRoot;

            private static UserData Data
            {
                get
                {
                    if (data == null || dataRoot != IO.DataManagement.RootDirectory)
                    {
                        dataRoot = IO.DataManagement.RootDirectory;
                        data = new UserData("GlobalData", "",
                            Path.Combine(IO.DataManagement.RootDirectory, "GlobalData.json"));
                        data.Deserialize();
                    }

                    return data;
                }
            }

            // A locked device runs studies only: no editing, no free play
            public static bool IsLocked => Data.GetBool("IsLocked", false);
        }

        internal static string UserFilePath(string userName)
        {
            // The name is sanitized with "_" as the replacement, so the file name can differ from
            // the user name; GetAllUserData therefore reads the name from the file's UserName
            // field rather than from the file name.
            return Path.Combine(IO.DataManagement.PathForDataDirectory(UsersDirectory),
                FilePath.SanitizeForFilename(userName, "_") + ".json");
        }

        public static IEnumerable<UserData> GetAllUserData()
        {
            string directory = IO.DataManagement.PathForDataDirectory(UsersDirectory);
            if (!Directory.Exists(directory))
            {
                return new List<UserData>();
            }

            var users = new List<UserData>();
            // Ordinal sorting gives an order of users that does not depend on the culture or on
            // the order the file system lists them in.
            foreach (string file in Directory.GetFiles(directory, "*.json").OrderBy(x => x, StringComparer.Ordinal))
            {
                try
                {
                    var stored = LightJson.Serialization.JsonReader.Parse(File.ReadAllText(file)).AsJsonObject;
                    // A file whose JSON has no UserName, or an empty one, is skipped without an
                    // error; a file that fails to parse is logged in the catch below, and the loop
                    // goes on to the next file.
                    string userName = stored == null ? null : (string)stored["UserName"];
                    if (string.IsNullOrEmpty(userName))
                    {
                        continue;
                    }

                    // The path of the file found is passed in, so the user is read from that file
                    // and not from a path derived again from the name.
                    var user = new UserData(userName, "", file);
                    if (user.Deserialize())
                    {
                        users.Add(user);
                    }
                }
                catch (Exception e)
                {
                    Debug.LogError($"Failed to read user file \"{file}\": {e.Message}");
                }
            }

            return users;
        }

        public static IEnumerable<string> GetUserNames()
        {
            // Each call reads and parses every user file again; nothing is cached between calls.
            return GetAllUserData().Select(x => x.UserName).ToList();
        }

        // Creates a user. Returns false if the name is empty or the user already exists.
        public static bool AddUser(string userName, string loggingName)
        {
            if (string.IsNullOrEmpty(userName))
            {
                return false;
            }

            var user = new UserData(userName, loggingName);
            // Exists guards the file of this name, so adding a name that already has a file leaves
            // that user's values untouched and returns false.
            if (user.Exists)
            {
                return false;
            }

            return user.Serialize();
        }

        public static void DeleteUserData(string userName)
        {
            // The current user is dropped without saving, so its values are not written back to
            // the file that Delete removes next; Current then falls back to the default user.
            if (currentUser != null && currentUser.UserName == userName)
            {
                currentUser = null;
            }

            new UserData(userName, "").Delete();
        }

        // Makes userName the current user. userChanged runs before a different user takes over.
        // Returns false if there is no such user.
        public static bool LogIn(string userName, Action userChanged)
        {
            // Saving first writes the outgoing user, or the default user, even when the log-in
            // below fails.
            Save();
            var user = new UserData(userName, "");
            if (!user.Deserialize())
            {
                Debug.LogError($"Unable to log in user \"{userName}\": no user data");
                return false;
            }

            // UserName is the default user's name while logged out, so logging in as the user
            // already current, for example "ada" while "ada" is logged in, skips userChanged.
            if (user.UserName != UserName)
            {
                userChanged?.Invoke();
            }

            currentUser = user;
            return true;
        }

        public static void LogOut()
        {
            Save();
            currentUser = null;
        }

        public static void Save()
        {
            // Only the current or default user is written here; GlobalData is not saved by this
            // call.
            Current.Serialize();
        }

        public static bool HasKey(string key) => Current.HasKey(key);

        public static int GetInt(string key, int defaultValue = 0) => Current.GetInt(key, defaultValue);

        public static bool GetBool(string key, bool defaultValue = false) => Current.GetBool(key, defaultValue);

        public static void SetInt(string key, int value) => Current.SetInt(key, value);

        public static void SetBool(string key, bool value) => Current.SetBool(key, value);

        public static void SetJsonValue(string key, JsonValue value) => Current.SetJsonValue(key, value);
    }
}
