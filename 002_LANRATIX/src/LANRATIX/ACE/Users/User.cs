/*
 * Holds a participant profile, moves it to and from a Firebase "participants" node keyed by the
 * escaped username, and tracks per-game scores and play counts. A session is identified by
 * TimesFinishedGame. Each GamePlayCount records that value in LastPlaySession when the game is
 * played, so incrementing TimesFinishedGame starts a new session without clearing any counts.
 * Loading applies server data only when the server's updatedAt is newer than the local one. Saving
 * rebuilds a flat dictionary and retries up to three times, backing off between tries.
 * GamePlayCount and GameScore convert to and from the camelCase dictionaries stored on the server.
 */
using UnityEngine;
using LANRATIX.ACE.Core.Models;
using System.Collections.Generic;
using System;
using SimpleFirebaseUnity;
using LANRATIX.ACE.Core;
using System.Collections;
using Newtonsoft.Json;

using System.Linq;
using System.Text.RegularExpressions;
using System.Text;
using SimpleFirebaseUnity.MiniJSON;
using AlriDex.Utils;
using RALNOFEN.NexusSpace;
using System.Net.Http;
using System.Net.Http.Headers;
using LANRATIX.ACE.Design;

namespace LANRATIX.ACE.Users
{
    [Serializable]
    public class GamePlayCount
    {
        [SerializeField]
        public string GameName;

        [SerializeField]
        public int PlayCount;

        /// <summary>
        /// -1 means the game has not been played in any session, since a real session value is
        /// TimesFinishedGame, which starts at zero.
        /// </summary>
        [SerializeField]
        public int LastPlaySession = -1;

        public Dictionary<string, object> ToDict()
        {
            var dict = new Dictionary<string, object>();
            dict.Add("gameName", GameName);
            dict.Add("playCount", PlayCount);
            dict.Add("lastPlaySession", LastPlaySession);

            return dict;
        }

        /// <summary>
        /// Whole numbers arrive from the parsed JSON boxed as long, hence the (long?) casts. A
        /// missing key gives null, which falls back to 0 plays and session -1.
        /// </summary>
        public static GamePlayCount FromDict(Dictionary<string, object> dict)
        {
            dict.TryGetValue("gameName", out var gameName);
            dict.TryGetValue("playCount", out var rawPlayCount);
            dict.TryGetValue("lastPlaySession", out var rawLastPlaySession);

            return new GamePlayCount()
            {
                GameName = (string)gameName,
                PlayCount = (int)((long?)rawPlayCount ?? 0),
                LastPlaySession = (int)((long?)rawLastPlaySession ?? -1),
            };
        }

        /// <summary>
        /// Fills the caller's list in place. A null rawValue returns false and leaves the list
        /// untouched. A non-list value throws from the cast before Clear runs, so existing entries
        /// survive it.
        /// </summary>
        public static bool ParseList(List<GamePlayCount> gamesPlayCount, object rawValue)
        {
            var list = (List<object>)rawValue;
            if (list == null) return false;

            gamesPlayCount.Clear();
            foreach (var item in list)
            {
                var dict = (Dictionary<string, object>) item;
                gamesPlayCount.Add(FromDict(dict));
            }

            return true;
        }

        public static List<Dictionary<string, object>> ToDictList(List<GamePlayCount> list)
        {
            return list.Select(gamePlayCount => gamePlayCount.ToDict()).ToList();
        }
    }


    [Serializable]
    public class GameScore
    {
        [SerializeField]
        public string GameName;

        [SerializeField]
        public float Score;

        [SerializeField]
        public float HighScore;

        public Dictionary<string, object> ToDict()
        {
            var dict = new Dictionary<string, object>();
            dict.Add("gameName", GameName);
            dict.Add("score", Score);
            dict.Add("highScore", HighScore);

            return dict;
        }

        /// <summary>
        /// Convert.ToSingle handles any numeric box, such as a double 12.5 or a long 12. The catch
        /// branch retries with a long cast for values that Convert rejects.
        /// </summary>
        public static GameScore FromDict(Dictionary<string, object> dict)
        {
            dict.TryGetValue("gameName", out var gameName);
            dict.TryGetValue("score", out var rawScore);
            dict.TryGetValue("highScore", out var rawHighScore);

            float score;
            try
            {
                score = rawScore != null ? Convert.ToSingle(rawScore) : 0f;
            }
            catch (InvalidCastException)
            {
                score = (long?)rawScore ?? 0f;
            }

            float highScore;

            try
            {
                highScore = rawHighScore != null ? Convert.ToSingle(rawHighScore) : 0f;
            }
            catch (InvalidCastException)
            {
                highScore = (long?)rawHighScore ?? 0f;
            }

            return new GameScore()
            {
                GameName = (string)gameName,
                Score = score,
                HighScore = highScore 
            };
        }

        public static bool ParseList(List<GameScore> gamesScores, object rawValue)
        {
            var list = (List<object>)rawValue;
            if (list == null) return false;

            gamesScores.Clear();
            foreach (var item in list)
            {
                var dict = (Dictionary<string, object>)item;
                gamesScores.Add(FromDict(dict));
            }

            return true;
        }

        public static List<Dictionary<string, object>> ToDictList(List<GameScore> list)
        {
            return list.Select(gameScore => gameScore.ToDict()).ToList();
        }
    }

    public class User : Model<User>
    {
        public const string GenderFemale = "FEMALE";
        public const string GenderMale = "MALE";
        public const string GenderOther = "OTHER";
        public const string GenderUndefined = "UNDEFINED";

        /// <summary>
        /// A unique identifier for this user. This should be the email, but the username is used
        /// for backwards compatability.
        /// </summary>
        [SerializeField]
        public string Username;

        [SerializeField]
        public int GamesMapDialogStage;

        [SerializeField]
        public int TimesFinishedGame;

        /// <summary>
        /// Not marked [SerializeField] like its neighbours, but it is still written to and read
        /// from the server dictionaries.
        /// </summary>
        public int TimesSessionExpired = 0;

        [SerializeField]
        public bool isStandaloneUser;

        [SerializeField]
        public bool IsLeftHanded;

        [SerializeField]
        public bool TestingProfile;

        public bool HasSelectedLanguage;

        [SerializeField]
        public int Age = -1;

        [SerializeField]
        public string Section = "None";

        [SerializeField]
        public string Gender = GenderUndefined;

        /// <summary>
        /// Defaults to true only on handheld devices.
        /// </summary>
        [SerializeField]
        public bool UseTouchScreen = SystemInfo.deviceType == DeviceType.Handheld;
        
        [SerializeField]
        public string StudyId = "";

        [SerializeField] 
        public List<Impairment> Impairments = new List<Impairment>();

        [SerializeField]
        public List<GameScore> GamesScores = new List<GameScore>();

        [SerializeField]
        public List<GamePlayCount> GamesPlayCount = new List<GamePlayCount>();

        /// <summary>
        /// Games which the user has played and we haven't notified the parent.
        /// </summary>
        [SerializeField]
        public List<string> UnacknowledgedGames = new List<string>();

        private Dictionary<string, object> _tempLoadedData;

        public Dictionary<string, object> UserData { get; private set; }

        private bool _savingUserSuccessful;

        public string ServerSlotID = "";
        public bool nexusPID = false;

        public List<string> TaskList = new List<string>();

        public User()
        {
            
        }

        public User(string userName) 
        {
            this.Username = userName;
            this.Key = this.EscapeUsername();
        }

        public override void Validate()
        {
            ValidateUsername();
        }

        /// <summary>
        /// Incrementing TimesFinishedGame moves the user into a new session, so games played
        /// earlier no longer count in GamesPlayedCount or HavePlayedGameForThisSession. Stage 2 is
        /// used for a finished playthrough and 0 for an abandoned one.
        /// </summary>
        public void MarkCurrentPlaythroughAsEnded(bool finished)
        {
            UnacknowledgedGames.Clear();
            TimesFinishedGame++;
            GamesMapDialogStage = finished ? 2 : 0;
        }

        public void ResetGamePlaySession()
        {
            GamesMapDialogStage = 0;
        }

        /// <summary>
        /// Counts as an ended session with stage 2, as for a finished playthrough, and also adds
        /// one to the expiry counter.
        /// </summary>
        public void ResetSessionByInactivity() 
        {
            UnacknowledgedGames.Clear();
            this.TimesFinishedGame++;
            this.GamesMapDialogStage = 2;
            this.TimesSessionExpired++;
        }

        /// <summary>
        /// Appends the current task ID and starts fresh score and play-count lists, leaving the old
        /// lists out of later saves.
        /// </summary>
        private void StartNewTask() 
        {
            TaskList.Add(NexusGlobalVar.ParticipantTaskID);
            GamesScores = new List<GameScore>();
            GamesPlayCount = new List<GamePlayCount>();
        }

        public void ValidateGender()
        {
            if (Gender == null || !(Gender.Equals(GenderMale) || Gender.Equals(GenderFemale) || Gender.Equals(GenderOther) || Gender.Equals(GenderUndefined)))
                throw new ModelInstanceValidationException(this, (int)ValidationErrors.InvalidGender, string.Format("Unexpected value for gender '{0}'", Gender));
        }

        public void ValidateAge()
        {
            // Accepts 1 through 149; the default of -1 fails.
            if (!(Age > 0 && Age < 150))
                throw new ModelInstanceValidationException(this, (int)ValidationErrors.InvalidAge, string.Format("Unexpected value for age '{0}'", Age));
        }

        public void ValidateUsername()
        {
            if (string.IsNullOrEmpty(this.Username))
                throw new ModelInstanceValidationException(this, (int) ValidationErrors.EmptyEmail, "The email is empty");
            
        }

        /// <summary>
        /// Fetches participants/{Key} and polls each frame until the success or failure callback
        /// fires. A Firebase error only logs a warning. An empty body or a literal "null" body
        /// means there is no record yet, and both leave the user unchanged. A Key is derived from
        /// Username if none is set yet, and an exception is thrown when both are null.
        /// </summary>
        public IEnumerator LoadFromServer(Firebase firebase)
        {
            if (_tempLoadedData == null) _tempLoadedData = new Dictionary<string, object>();

            DebugX.Log("User: Loading user from server");
            if (this.Key == null)
            {
                if (this.Username == null)
                {
                    throw new Exception("Key and Username are null");
                }
                else
                {
                    this.Key = this.EscapeUsername();
                }
            }

            var userFirebase = firebase.Child("participants").Child(this.Key);

            DataSnapshot userSnapshot = null;
            FirebaseError error = null;

            userFirebase.OnGetSuccess += (Firebase sender, DataSnapshot ss) =>
            {
                userSnapshot = ss;
            };

            userFirebase.OnGetFailed += (Firebase sender, FirebaseError e) =>
            {
                error = e;
            };
            
            userFirebase.GetValue();

            do
            {
                yield return 0;
            } while (userSnapshot == null && error == null);

            if (error != null) 
            {
                DebugX.LogWarning("Firebase error: " + error.Status);
                yield break;
            }

            var responseData = userSnapshot.Value<Dictionary<string, object>>();

            if (string.IsNullOrEmpty(userSnapshot.RawJson) || userSnapshot.RawJson == "null")
            {
                yield break;
            }

            ReadUserData(responseData);
        }

        public void ReadUserData(Dictionary<string, object> userData)
        {
            userData.TryGetValue("updatedAt", out var rawServerUpdatedAt);
            int serverUpdatedAt = 0;
            if (rawServerUpdatedAt != null) 
            {
                serverUpdatedAt = (int)(long)rawServerUpdatedAt;
            }

            // Equal timestamps also keep the local copy. A server record without updatedAt counts
            // as 0, so any user whose local UpdatedAt is 0 or more is never overwritten from it.
            if (this.UpdatedAt >= serverUpdatedAt)
            {
                DebugX.LogFormat("Server load cancelled, local user is more recent. Local {0} Server: {1}", this.UpdatedAt.FromUnixTimestamp(), serverUpdatedAt.FromUnixTimestamp());
                return;
            }

            userData.TryGetValue("username", out var value);
            if (value != null) this.Username = (string)value;

            userData.TryGetValue("gender", out value);
            if (value != null) this.Gender = (string)value;

            userData.TryGetValue("handedness", out value);
            // Any handedness other than exactly "LEFT" sets right-handed.
            if (value != null) this.IsLeftHanded = ((string)value).Equals("LEFT");

            userData.TryGetValue("section", out value);
            if (value != null) this.Section = (string)value;

            userData.TryGetValue("age", out value);
            if (value != null) this.Age = (int)(long)value;

            this.UpdatedAt = serverUpdatedAt;

            userData.TryGetValue("createdAt", out value);
            if (value != null) this.CreatedAt = (int)(long)value;

            userData.TryGetValue("gamesMapDialogStage", out value);
            if (value != null) this.GamesMapDialogStage = (int)(long)value;

            userData.TryGetValue("timesFinishedGame", out value);
            if (value != null)
            {
                // Going through the text form accepts a long, a string or another numeric box,
                // where the (int)(long) casts above accept only a boxed long.
                this.TimesFinishedGame = JsonConvert.DeserializeObject<int>(value.ToString());
            }

            userData.TryGetValue("timesSessionExpired", out value);
            if (value != null)
            {
                this.TimesSessionExpired = JsonConvert.DeserializeObject<int>(value.ToString());
            }

            userData.TryGetValue("gamesScores", out value);
            // A missing key makes ParseList return false silently. The catch covers a value of the
            // wrong shape, logs a warning and lets loading continue.
            try
            {
                GameScore.ParseList(GamesScores, value);
            }
            catch
            {
                DebugX.LogWarning("gamesScores for user is empty or not found in server");
            }

            userData.TryGetValue("gamesPlayCount", out value);
            try
            {
                GamePlayCount.ParseList(GamesPlayCount, value);
            }
            catch
            {
                DebugX.LogWarning("gamesPlayCount for user is empty or not found in server");
            }
        }


        /// <summary>
        /// Save to server in a corutine, retrying a limited number of times
        /// with an exponential wait between tries.
        /// </summary>
        public IEnumerator SaveToServer(Firebase firebase)
        {
            // In demo mode nothing is sent and _savingUserSuccessful keeps its previous value.
            if (!GlobalConfig.DemoMode)
            {
                int actualTry = 0;
                _savingUserSuccessful = false;
                while (!_savingUserSuccessful)
                {
                    yield return SaveToServerCorutine(firebase);
                    if (_waitingAnswer) yield return new WaitWhile(() => _waitingAnswer);
                    if (_savingUserSuccessful) break;
                    // Three tries at most. After the first failure actualTry becomes 1 and the
                    // wait is 2 s, after the second it becomes 2 and the wait is 4 s, and the
                    // third failure breaks out with no wait.
                    if (++actualTry == 3) break;
                    yield return new WaitForSeconds(GetWaitTimeExp(actualTry));
                }
            }
            yield return null;
        }

        private bool _waitingAnswer = true;

        /// <summary>
        /// Makes one update attempt. Success is reported through _savingUserSuccessful, and
        /// _waitingAnswer is cleared on every exit path so SaveToServer can move on. A Key that
        /// differs from the escaped username throws unless nexusPID is set.
        /// </summary>
        public IEnumerator SaveToServerCorutine(Firebase firebase)
        {
            _waitingAnswer = true;

            string username = this.EscapeUsername();
            if (this.Key == null)
            {
                this.Key = username;
            }
            if (!this.Key.Equals(username) && !this.nexusPID)
            {
                _waitingAnswer = false;
                throw new Exception($"Key is different to username {this.Key} != {username}");
            }

            // Testing profiles report success without contacting the server.
            if (!TestingProfile)
            {
                var userFirebase = firebase.Child("participants").Child(this.Key);

                var localZone = TimeZone.CurrentTimeZone;
                var currentDate = DateTime.Now;
                // The offset is taken for the current local date, so daylight saving is included.
                // For example, UTC+5:30 is sent as 5.5 in clientTimeZoneOffset.
                var currentOffset = localZone.GetUtcOffset(currentDate);

                // The snapshot is also kept in UserData, so the last payload that was built stays
                // readable even if the send fails.
                var userData = UserData = new Dictionary<string, object>()
                {
                    {"participantId", this.Key},
                    {"username", this.Username},
                    {"gender", this.Gender},
                    {"handedness", this.IsLeftHanded ? "LEFT" : "RIGHT"},
                    {"age", this.Age},
                    {"section", this.Section},
                    {"updatedAt", this.UpdatedAt},
                    {"createdAt", this.CreatedAt},
                    {"gamesMapDialogStage", GamesMapDialogStage},
                    {"timesFinishedGame", this.TimesFinishedGame},
                    {"timesSessionExpired", this.TimesSessionExpired},
                    {"gamesScores", GameScore.ToDictList(this.GamesScores)},
                    {"gamesPlayCount", GamePlayCount.ToDictList(GamesPlayCount)},
                    {"OSVersion", SystemInfo.operatingSystem},
                    {"deviceType", SystemInfo.deviceType},
                    {"deviceModel", SystemInfo.deviceModel},
                    {"processorCount", SystemInfo.processorCount},
                    {"processorFrequency", SystemInfo.processorFrequency},
                    {"graphicsDeviceName", SystemInfo.graphicsDeviceName},
                    {"systemMemorySize", SystemInfo.systemMemorySize},
                    {"i18n", Localization.language},
                    {"runtimePlatform", Application.platform},
                    {"installMode", Application.installMode},
                    {"clientTimeZone", localZone.StandardName},
                    {"clientTimeZoneOffset", currentOffset.TotalHours},
                    {"build", Application.version},
                    {"appId", Application.productName }
                };

                bool sent = false;
                FirebaseError error = null;
                userFirebase.OnUpdateSuccess += (Firebase sender, DataSnapshot ss) =>
                {
                    sent = true;
                };

                userFirebase.OnUpdateFailed += (Firebase sender, FirebaseError e) =>
                {
                    error = e;
                };

                // UpdateValue updates only the fields listed here, so other children already
                // stored under the participant node are not removed.
                userFirebase.UpdateValue(userData);
                do
                {
                    yield return 0;
                } while (!sent && error == null);

                
                if (error != null)
                {
                    _waitingAnswer = false;
                    DebugX.LogWarning("Firebase error saving: " + error.Message);
                    yield break;
                }

                _savingUserSuccessful = true;
                
            }
            else
            {
                _savingUserSuccessful = true;
                yield return 0;
            }
            _waitingAnswer = false;
        }

        private void SaveOnNexus(Dictionary<string, object> userData) 
        {
            Nexus.AddExtraDemographicsData(userData);
            Nexus.SendDemographicsData();
        }

        private void UpdateSlotId(string data) 
        {
            // The indexer throws KeyNotFoundException if the JSON has no "id". A successful parse
            // also counts as a completed save.
            var parsed = (Dictionary<string, object>)Json.Deserialize(data);
            this.ServerSlotID = (string)parsed["id"];
            _savingUserSuccessful = true;
        }

        public string EscapeUsername()
        {
            return EscapeUsername(this.Username);
        }

        public static string EscapeUsername(string username)
        {
            if (username == null) return null;
            var match = Regex.Match(username, @"[a-zA-Z0-9_]+");
            var res = new StringBuilder();
            while (match.Success)
            {
                res.Append(match);
                match = match.NextMatch();
            }
            return res.ToString().ToLower();
        }

        public static string CleanUsername(string rawUsername)
        {
            var match = Regex.Match(rawUsername, @"[a-zA-Z0-9_\-@\.\+]+");
            var res = new StringBuilder();
            while (match.Success)
            {
                res.Append(match);
                match = match.NextMatch();
            }
            return res.ToString();
        }

        public bool IsAgeSet()
        {
            return Age > 0;
        }

        public bool IsGenderSet()
        {
            return Gender != null;
        }

        public void SavePlayerPrefValue<T>(string key, object value)
        {
            // The PlayerPrefs key is the current user's local storage path followed by this user's
            // Key. Any T other than string, int or float writes nothing.
            string playerPrefKey = Context.Get().GetCurrentUserLocalStoragePath() + this.Key;

            if (typeof(T) == typeof(string)) PlayerPrefs.SetString(playerPrefKey, (string)value);
            else if (typeof(T) == typeof(int)) PlayerPrefs.SetInt(playerPrefKey, (int)value);
            else if (typeof(T) == typeof(float)) PlayerPrefs.SetFloat(playerPrefKey, (float)value);
        }

        public object GetPlayerPrefValue<T>(string key)
        {
            string playerPrefKey = Context.Get().GetCurrentUserLocalStoragePath() + this.Key;
            if (typeof(T) == typeof(string)) return PlayerPrefs.GetString(playerPrefKey);
            if (typeof(T) == typeof(int)) return PlayerPrefs.GetInt(playerPrefKey);
            if (typeof(T) == typeof(float)) return PlayerPrefs.GetFloat(playerPrefKey);

            // Reading, unlike saving, rejects an unsupported T with an exception.
            throw new ArrayTypeMismatchException("T different than required (ins, string, float)");
        }

        public bool DataComplete(string gameName)
        {
            return IsGenderSet() && IsAgeSet();
        }

        /// <summary>
        /// The lookup goes through GetPlayCountForGame, so asking about an unknown game adds a
        /// zero-count entry with session -1, and the result is then false.
        /// </summary>
        public bool HavePlayedGameForThisSession(string gameName) 
        {
            var gamePlayCount = GetPlayCountForGame(gameName);
            return gamePlayCount != null && gamePlayCount.LastPlaySession == TimesFinishedGame;
        }

        public GameScore FindGameScore(string gameName)
        {
            return GamesScores.FirstOrDefault(gameScore => gameName.Equals(gameScore.GameName));
        }

        /// <summary>
        /// Updates the play count and session first, then the score. An existing entry keeps the
        /// best value: a high of 80 and a new score of 60 give Score 60 and HighScore 80. Every
        /// game except "BRT" is appended to UnacknowledgedGames, once per call, so the same name
        /// can appear more than once.
        /// </summary>
        public GameScore SetScoreForGame(string gameName, int score)
        {
            IncreasePlayCountForGame(gameName);

            var gameScore = FindGameScore(gameName);

            if (gameScore != null)
            {
                gameScore.HighScore = Mathf.Max(gameScore.HighScore, score);
                gameScore.Score = score;

            }
            else
            {
                gameScore = new GameScore()
                {
                    GameName = gameName,
                    Score = score,
                    HighScore = score
                };

                GamesScores.Add(gameScore);
            }

            if (!gameName.Equals("BRT")) UnacknowledgedGames.Add(gameName);

            return gameScore;
        }

        private void IncreasePlayCountForGame(string gameName)
        {
            GamePlayCount gamePlayCount = GetPlayCountForGame(gameName);
            gamePlayCount.PlayCount += 1;
            gamePlayCount.LastPlaySession = this.TimesFinishedGame;
        }

        /// <summary>
        /// Returns the existing entry, or creates one, adds it to GamesPlayCount and returns it, so
        /// the result is never null.
        /// </summary>
        public GamePlayCount GetPlayCountForGame(string gameName)
        {
            var gamePlayCount = GamesPlayCount.FirstOrDefault(playCount => gameName.Equals(playCount.GameName));
            if (gamePlayCount == null)
            {
                gamePlayCount = new GamePlayCount() { GameName = gameName, PlayCount = 0 };
                GamesPlayCount.Add(gamePlayCount);
            }

            return gamePlayCount;
        }

        public bool HasUnacknowledgedGame(string gameName)
        {
            return UnacknowledgedGames.Any(gameName.Equals);
        }

        /// <summary>
        /// Counts the distinct games whose last play falls in the current session.
        /// </summary>
        public int GamesPlayedCount()
        {
            var count = 0;

            foreach (var gamePlayCount in GamesPlayCount)
            {
                if (gamePlayCount.LastPlaySession == TimesFinishedGame) count++;
            }

            return count;
        }
        #region ModelData

        protected override string ModelPath()
        {
            return "data.users";
        }

        #endregion

        #region Serialization

        public enum ValidationErrors
        {
            IncorrectEmailFormat,
            EmptyEmail,
            InvalidGender,
            InvalidAge
        }

        [Serializable]
        public class Impairment
        {
            [SerializeField]
            public string Name;
        }

        #endregion

        /// <summary>
        /// Gives 2^n seconds, capped at 32 from n = 5 on: 0 gives 1, 3 gives 8, and 7 gives 32.
        /// </summary>
        public static float GetWaitTimeExp(int retryCount)
        {
            if (retryCount >= 5) return 32;
            return (float) Math.Pow(2, retryCount);
        }

        #region nexus
        /// <summary>
        /// Round-trips the value through JSON text to get a list of dictionaries, then rewraps the
        /// entries as List&lt;object&gt;, the shape that ParseList casts to.
        /// </summary>
        private object ParseGameLists(object value)
        {
            var list = JsonConvert.DeserializeObject<List<Dictionary<string, object>>>(JsonConvert.SerializeObject(value));
            var result = new List<object> {};

            foreach (var item in list)
            {
                result.Add(item);
            }

            return result;
        }
        #endregion
    }
}
