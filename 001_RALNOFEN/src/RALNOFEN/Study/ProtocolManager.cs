/*
 * Loads one protocol of a protocol set file into Protocol and Session objects and steps through
 * the session elements of the chosen session. Three calls have to come in order:
 * RegisterSpecializers supplies the element parser that loading needs, then PrepareProtocol or
 * TryUpdateProtocol loads the protocol and SetSession picks the session and element, and after
 * that each ExecuteNextElement call runs one element. The loaded protocol, session, next index and
 * running element are static, so one protocol is active at a time. The user's place is written to
 * PlayerData as elements start, so it survives restarts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using LightJson;
using LightJson.Serialization;
using RALNOFEN.IO;
using RALNOFEN.Users;
using UnityEngine;

namespace RALNOFEN.Study
{
    // Runs a user's study protocol one session element at a time.
    // A protocol set is the file Protocols/<set>.json:
    //   {"Version": n,
    //    "Protocols": {"<key>": [session id, ...]},
    //    "Sessions": [{"Id": n, "Password": "...", "Elements": [element id, ...]}],
    //    "SessionElements": [{"Id": n, "Type": "<SessionElementType>", ...}]}
    // The user's place in it is kept in PlayerData: SessionNumber, ElementNumber (the next element to run) and
    // SessionInProgress.
    public static class ProtocolManager
    {
        /// <summary>
        /// Passed by ref so the migrator can replace the whole parsed object, not only edit it.
        /// </summary>
        public delegate void ProtocolMigrator(ref JsonObject protocols);

        private const string ProtocolDirectory = "Protocols";
        public const string SessionNumberKey = "SessionNumber";
        private const string ElementNumberKey = "ElementNumber";
        private const string SessionInProgressKey = "SessionInProgress";

        /// <summary>
        /// Loaded state shared by every method here; both currentProtocol and currentSession are
        /// null until a load and a SetSession succeed.
        /// </summary>
        public static Protocol currentProtocol;
        public static Session currentSession;
        public static int nextSessionElementIndex;

        /// <summary>
        /// The element that was last started, kept so that it can be cleaned up before the next one
        /// starts or on a hard clear.
        /// </summary>
        private static SessionElement currentSessionElement;

        private static Action sessionCleanup;
        private static Action<bool> sessionElementCleanup;
        private static Func<JsonObject, SessionElement> sessionElementParser;
        private static ProtocolMigrator protocolMigrator;

        public static int SessionNumber
        {
            get => PlayerData.GetInt(SessionNumberKey);
            // The setters only change PlayerData; ExecuteNextElement calls PlayerData.Save after
            // changing them.
            set => PlayerData.SetInt(SessionNumberKey, value);
        }

        public static int ElementNumber
        {
            get => PlayerData.GetInt(ElementNumberKey);
            set => PlayerData.SetInt(ElementNumberKey, value);
        }

        public static bool SessionInProgress
        {
            get => PlayerData.GetBool(SessionInProgressKey);
            set => PlayerData.SetBool(SessionInProgressKey, value);
        }

        // sessionCleanup runs when a session has run out of elements, sessionElementCleanup(resuming) before each
        // element, parser builds an element from its JSON, migrator updates an older protocol set file in place.
        public static void RegisterSpecializers(
            Action sessionCleanup,
            Action<bool> sessionElementCleanup,
            Func<JsonObject, SessionElement> parser,
            ProtocolMigrator migrator)
        {
            ProtocolManager.sessionCleanup = sessionCleanup;
            ProtocolManager.sessionElementCleanup = sessionElementCleanup;
            sessionElementParser = parser;
            protocolMigrator = migrator;
        }

        // Loads the protocol protocolKey of the set protocolSet, without choosing a session
        public static ProtocolStatus PrepareProtocol(string protocolSet, string protocolKey)
        {
            // Cleared first, so a failed load leaves no protocol, since LoadProtocol also sets its
            // out value to null on failure.
            currentProtocol = null;
            currentSession = null;
            nextSessionElementIndex = 0;

            return LoadProtocol(protocolSet, protocolKey, out currentProtocol);
        }

        // Loads the protocol and goes to element elementNumber of session sessionNumber
        public static ProtocolStatus TryUpdateProtocol(string protocolSet, string protocolKey, int sessionNumber, int elementNumber)
        {
            ProtocolStatus status = PrepareProtocol(protocolSet, protocolKey);
            if (status != ProtocolStatus.Success)
            {
                return status;
            }

            // A failed load returns before any session is chosen.
            return SetSession(sessionNumber, elementNumber);
        }

        public static ProtocolStatus SetSession(int sessionNumber, int elementNumber)
        {
            // Cleared before the checks, so any status other than Success leaves no session
            // selected.
            currentSession = null;
            nextSessionElementIndex = 0;

            if (currentProtocol == null)
            {
                return ProtocolStatus.Uninitialized;
            }

            if (sessionNumber < 0 || elementNumber < 0)
            {
                return ProtocolStatus.InvalidProtocol;
            }

            // With three sessions in the protocol, session numbers 0 to 2 are valid and 3 returns
            // Incomplete.
            if (sessionNumber >= currentProtocol.sessions.Count)
            {
                return ProtocolStatus.Incomplete;
            }

            currentSession = currentProtocol.sessions[sessionNumber].Session;
            // An element number past the session's last element is refused rather than treated as
            // the end of the session.
            if (elementNumber >= currentSession.sessionElements.Count)
            {
                return ProtocolStatus.ElementExceedsSessionLimit;
            }

            nextSessionElementIndex = elementNumber;
            return ProtocolStatus.Success;
        }

        // Starts the next element of the current session. The returned task ends when the element has started
        // (a battery runs on after it); the next call runs the element after it.
        public static async Task<ProtocolStatus> ExecuteNextElement(bool resuming)
        {
            if (currentProtocol == null)
            {
                return ProtocolStatus.Uninitialized;
            }

            if (currentSession == null)
            {
                return ProtocolStatus.Incomplete;
            }

            // The element that was started before is cleaned up before anything else happens,
            // including the end of the session.
            currentSessionElement?.CleanupElement();
            currentSessionElement = null;

            // Once every element has run, the session is marked as not in progress and saved, and
            // then the session cleanup runs.
            if (nextSessionElementIndex >= currentSession.sessionElements.Count)
            {
                SessionInProgress = false;
                PlayerData.Save();
                sessionCleanup?.Invoke();
                return ProtocolStatus.NoSessionsRemaining;
            }

            SessionElement element = currentSession.sessionElements[nextSessionElementIndex].Element;
            // Runs before each element starts, with the same resuming flag that the element
            // receives.
            sessionElementCleanup?.Invoke(resuming);

            // The index advances and is saved before the element runs, so ElementNumber already
            // names the next element: starting element 0 stores 1.
            nextSessionElementIndex++;
            ElementNumber = nextSessionElementIndex;
            SessionInProgress = true;
            PlayerData.Save();

            currentSessionElement = element;
            // The task completes when ExecuteElement's task does; the element stays current until
            // the next call or HardClearAll.
            await element.ExecuteElement(resuming);
            return ProtocolStatus.Success;
        }

        // Forgets the loaded protocol and what its element left running
        public static void HardClearAll()
        {
            // The PlayerData keys are left unchanged; only the loaded state in memory is reset.
            currentSessionElement?.CleanupElement();
            currentSessionElement = null;
            currentProtocol = null;
            currentSession = null;
            nextSessionElementIndex = 0;
        }

        // Deletes the protocol set named after a user
        public static void DeleteProtocol(string userName)
        {
            // The user name is used as the name of the protocol set.
            string path = ProtocolSetPath(userName);
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }

        private static string ProtocolSetPath(string protocolSet)
        {
            return IO.DataManagement.PathForDataFile(ProtocolDirectory, protocolSet + ".json", false);
        }

        private static ProtocolStatus LoadProtocol(string protocolSet, string protocolKey, out Protocol protocol)
        {
            protocol = null;
            // Without a registered parser no element can be built, so loading stops here.
            if (sessionElementParser == null)
            {
                Debug.LogError("ProtocolManager: no session element parser is registered");
                return ProtocolStatus.Uninitialized;
            }

            // A blank set name or a missing file counts as Uninitialized, the same as an
            // unreadable file, not as an invalid protocol.
            if (string.IsNullOrEmpty(protocolSet) || !File.Exists(ProtocolSetPath(protocolSet)))
            {
                return ProtocolStatus.Uninitialized;
            }

            JsonObject protocols;
            try
            {
                protocols = JsonReader.Parse(File.ReadAllText(ProtocolSetPath(protocolSet))).AsJsonObject;
            }
            catch (Exception e)
            {
                Debug.LogError($"Unable to read protocol set \"{protocolSet}\": {e.Message}");
                return ProtocolStatus.Uninitialized;
            }

            if (protocols == null)
            {
                return ProtocolStatus.Uninitialized;
            }

            // Migration runs before any key is read, so everything below sees the current layout.
            protocolMigrator?.Invoke(ref protocols);

            JsonObject protocolList = protocols["Protocols"].AsJsonObject;
            // An unknown protocol key is InvalidProtocol, while the file itself stays readable.
            if (protocolList == null || protocolKey == null || !protocolList.ContainsKey(protocolKey))
            {
                return ProtocolStatus.InvalidProtocol;
            }

            try
            {
                var elements = new Dictionary<int, SessionElement>();
                // Elements are indexed by their id; if two elements share an id, the later one
                // replaces the earlier.
                foreach (JsonValue value in protocols["SessionElements"].AsJsonArray ?? new JsonArray())
                {
                    SessionElement element = sessionElementParser(value.AsJsonObject);
                    if (element == null)
                    {
                        // A null from the parser makes the whole protocol invalid.
                        return ProtocolStatus.InvalidProtocol;
                    }

                    elements[element.id] = element;
                }

                var sessions = new Dictionary<int, Session>();
                foreach (JsonValue value in protocols["Sessions"].AsJsonArray ?? new JsonArray())
                {
                    JsonObject session = value.AsJsonObject;
                    var sessionElements = new List<SessionElementID>();
                    foreach (JsonValue elementId in session["Elements"].AsJsonArray ?? new JsonArray())
                    {
                        // An element id that no element has throws KeyNotFoundException, and the
                        // catch below reports it as InvalidProtocol.
                        sessionElements.Add(new SessionElementID(elementId.AsInteger, elements[elementId.AsInteger]));
                    }

                    int id = (int)session["Id"];
                    // When the password is missing, AsString gives null and the session gets an
                    // empty password.
                    sessions[id] = new Session(id, sessionElements, session["Password"].AsString ?? "");
                }

                var protocolSessions = new List<SessionID>();
                // A session id can appear more than once in the list, and each time it refers to
                // the same Session object.
                foreach (JsonValue sessionId in protocolList[protocolKey].AsJsonArray ?? new JsonArray())
                {
                    protocolSessions.Add(new SessionID(sessionId.AsInteger, sessions[sessionId.AsInteger]));
                }

                protocol = new Protocol(protocolKey, protocolSessions);
                return ProtocolStatus.Success;
            }
            catch (Exception e)
            {
                // Any failure while building the protocol, such as a missing id or a wrongly typed
                // value, is logged and returned as InvalidProtocol.
                Debug.LogError($"Invalid protocol \"{protocolKey}\" in set \"{protocolSet}\": {e.Message}");
                return ProtocolStatus.InvalidProtocol;
            }
        }
    }
}
