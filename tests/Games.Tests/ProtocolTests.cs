using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using LightJson;
using LightJson.Serialization;
using Newtonsoft.Json.Linq;
using RALNOFEN.IO;
using RALNOFEN.NexusSpace;
using RALNOFEN.Study;
using RALNOFEN.Users;
using RALNOFEN.Web;
using Serialization;
using Study;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;
using Object = UnityEngine.Object;

namespace Games.Tests
{
    // A study protocol run the way RALNOFENScienceUserIDMenu runs it: CustomProtocolManager's specializers, the user's
    // place in PlayerData, ProtocolManager.ExecuteNextElement once per element, the elements running through MenuManager.
    public class ProtocolTests : StandInTestBase
    {
        /// <summary>
        /// The name the protocol file is written under, passed as the set name to most
        /// TryUpdateProtocol calls; an unknown name gives Uninitialized.
        /// </summary>
        private const string ProtocolSet = "study";

        // Protocol A: session 1, a battery, a break, the end; session 2, the battery again. Protocol M: a MatML element
        private const string ProtocolFile = @"{""Version"":1,""Protocols"":{""A"":[1,2],""M"":[3]},
            ""Sessions"":[{""Id"":1,""Password"":""pw"",""Elements"":[1,2,3]},{""Id"":2,""Elements"":[1]},{""Id"":3,""Elements"":[4]}],
            ""SessionElements"":[
              {""Id"":1,""Type"":""Battery"",""Battery"":""Welcome""},
              {""Id"":2,""Type"":""Message"",""Message"":""Take a break"",""ButtonText"":""Go"",""EnforceTimer"":true,""TimeLimit"":5},
              {""Id"":3,""Type"":""End"",""Instructions"":""See you tomorrow"",""Lockout"":60,""Password"":""pw""},
              {""Id"":4,""Type"":""MatML"",""PrimerBatteryFilename"":""Primer""}]}";

        /// <summary>
        /// The battery that element 1 runs; the first test waits for its single Instructions stage
        /// (header "Welcome", body "Click Continue.").
        /// </summary>
        private const string WelcomeBattery = @"{""Name"":""Welcome"",""Stages"":[
            {""Type"":""Instructions"",""HeaderText"":""Welcome"",""InstructionsText"":""Click Continue.""}]}";

        /// <summary>
        /// Every test starts from this state; HardClearAll drops any place a previous test left in
        /// ProtocolManager.
        /// </summary>
        public ProtocolTests()
        {
            PlayerData.AddUser("u1", "");
            PlayerData.LogIn("u1", null);
            CustomProtocolManager.InitializeProtocolManager();
            ProtocolManager.HardClearAll();
            File.WriteAllText(DataManagement.PathForDataFile("Protocols", ProtocolSet + ".json", true), ProtocolFile);
            File.WriteAllText(DataManagement.PathForDataFile("Batteries", "Welcome.json", true), WelcomeBattery);
            BatterySerialization.SetUser(null);
        }

        /// <summary>
        /// The settings inner panel being present is taken as the sign that the menu is back home
        /// after an element finishes.
        /// </summary>
        private static bool HomeShown() => Object.FindObjectOfType<SettingsInnerPanel>() != null;

        // The element has started (the frames it needed have run): its status
        private static ProtocolStatus Done(Task<ProtocolStatus> element)
        {
            // Asserting completion first makes an unfinished element fail the test; reading Result
            // on an unfinished task would block the test thread instead.
            Assert.True(element.IsCompleted);
            return element.Result;
        }

        /// <summary>
        /// Reloads protocol A at whatever session and element ProtocolManager currently holds, so
        /// after a login it continues from the saved place.
        /// </summary>
        private static ProtocolStatus Resume() =>
            ProtocolManager.TryUpdateProtocol(ProtocolSet, "A", ProtocolManager.SessionNumber, ProtocolManager.ElementNumber);

        [Fact]
        public void BatteryThenBreakRunInOrderAndAReloadResumesAtTheNextElement()
        {
            StartMenu();
            // A fresh user starts at session index 0, which is session Id 1; that session carries
            // the password "pw".
            Assert.Equal(ProtocolStatus.Success, Resume());
            Assert.Equal("pw", ProtocolManager.currentSession.GetPassword());

            // The battery element runs its battery: the instructions page, left with Continue
            Task<ProtocolStatus> battery = ProtocolManager.ExecuteNextElement(false);
            Assert.True(Engine.RunUntil(() => Object.FindObjectOfType<InstructionsPanelUI>() != null && Screen().Contains("Welcome"), 200));
            // ElementNumber already reads 1 while the battery is still on screen, so the place
            // moves on when an element starts, not when it ends.
            Assert.Equal(1, ProtocolManager.ElementNumber);
            Assert.True(ProtocolManager.SessionInProgress);
            Assert.Equal("Welcome", UserAdapter.currentReport.BatteryName);
            Assert.Contains("Click Continue.", Screen());
            Click("Continue");
            // The battery task completes only once the menu is back home, so both conditions are
            // waited for together.
            Assert.True(Engine.RunUntil(() => HomeShown() && battery.IsCompleted, 200));
            Assert.Equal(ProtocolStatus.Success, Done(battery));

            // Logging the same user in again keeps what was not saved yet
            PlayerData.SetInt("Rating", 3);
            // Logging in the already logged-in user succeeds.
            Assert.True(PlayerData.LogIn("u1", null));
            Assert.Equal(3, PlayerData.GetInt("Rating"));

            // The program restarts: the saved place resumes at the message element
            ProtocolManager.HardClearAll();
            // Save has to come before LogOut so that the place reached here is what the next LogIn
            // reads back.
            PlayerData.Save();
            PlayerData.LogOut();
            Assert.True(PlayerData.LogIn("u1", null));
            Assert.Equal(ProtocolStatus.Success, Resume());
            // Index 1 of session Id 1 is element Id 2, the message element.
            Assert.Equal(1, ProtocolManager.nextSessionElementIndex);

            // The break panel can appear and close between two RunUntil checks, so a per-frame
            // hook latches whether it was ever seen.
            bool breakShown = false;
            Action watch = () => breakShown |= Object.FindObjectOfType<BreakPanelUI>() != null;
            Engine.FrameTick += watch;
            try
            {
                // Passing true runs the element as a resumed one.
                Task<ProtocolStatus> message = ProtocolManager.ExecuteNextElement(true);
                Assert.True(Engine.RunUntil(() => breakShown, 200));
                // The message element runs as a temporary battery under this name rather than
                // under a battery file.
                Assert.Equal("Temp Break Battery", UserAdapter.currentReport.BatteryName);
                Assert.True(Engine.RunUntil(() => HomeShown() && message.IsCompleted, 400));
                Assert.Equal(ProtocolStatus.Success, Done(message));
            }
            finally
            {
                // Removed in finally so the hook cannot outlive the test when an assertion throws.
                Engine.FrameTick -= watch;
            }
            // After the message, the place points at index 2 (the End element) and stays in the
            // first session.
            Assert.Equal(2, ProtocolManager.ElementNumber);
            Assert.Equal(0, ProtocolManager.SessionNumber);
        }

        [Fact]
        public void MatMLElementRunsTheSwitchboardsBatteriesAndSendsBackWhatRan()
        {
            StartMenu();
            // Queues two one-stage batteries under "Primer", the name that element 4 gives as its
            // PrimerBatteryFilename.
            MatMLSwitchboardStandIn.HoldBatteries("Primer", new[] { "Page one", "Page two" }.Select(page => JsonReader.Parse(
                @"{""Name"":""" + page + @""",""Stages"":[{""Type"":""Instructions"",""HeaderText"":""MatML"",""InstructionsText"":""" + page + @"""}]}").AsJsonObject));
            // Protocol M's only session is Id 3, whose only element is the MatML element.
            Assert.Equal(ProtocolStatus.Success, ProtocolManager.TryUpdateProtocol(ProtocolSet, "M", 0, 0));

            // Each battery the switchboard hands out runs in turn; an empty one ends the element
            Task<ProtocolStatus> matML = ProtocolManager.ExecuteNextElement(false);
            foreach (string page in new[] { "Page one", "Page two" })
            {
                Assert.True(Engine.RunUntil(() => Screen().Contains(page), 200));
                Click("Continue");
            }
            Assert.True(Engine.RunUntil(() => HomeShown() && matML.IsCompleted, 200));
            Assert.Equal(ProtocolStatus.Success, Done(matML));

            // Each request names the primer and sends back the stages run so far
            List<JsonObject> requests = MatMLSwitchboardStandIn.Requests();
            // Three requests: two answered with a battery, and a third whose empty answer ended
            // the element.
            Assert.Equal(3, requests.Count);
            Assert.All(requests, r => Assert.Equal("Primer", r["PrimerBatteryFilename"].AsString));
            // The Runs array grows by one per request (0, then 1, then 2), so each request carries
            // every stage run before it.
            Assert.Equal(new[] { 0, 1, 2 }, requests.Select(r => r["Runs"].AsJsonArray.Count));
            Assert.Equal("Page two", requests[2]["Runs"].AsJsonArray[1].AsJsonObject["BatteryStage"].AsJsonObject["InstructionsText"].AsString);
        }

        [Fact]
        public void EndElementClosesTheSessionBehindTheLockdownThenTheSessionRunsOut()
        {
            StartMenu();
            // Index 2 of the first session is the End element, Id 3.
            Assert.Equal(ProtocolStatus.Success, ProtocolManager.TryUpdateProtocol(ProtocolSet, "A", 0, 2));
            // Set to a value that differs from the reset value, so the test can tell kept from
            // reset.
            SettingsMenu.RunNumber = 4;

            // A resumed element keeps the run number; End keeps the session's password, moves the place on to the next
            // session and shows the lockdown
            Assert.Equal(ProtocolStatus.Success, Done(ProtocolManager.ExecuteNextElement(true)));
            Assert.Equal(4, SettingsMenu.RunNumber);
            // The session password "pw" is copied into the study password.
            Assert.Equal("pw", RALNOFENScience.StudyPassword);
            // End moves the place to element 0 of the next session and leaves the session not in
            // progress.
            Assert.Equal(0, ProtocolManager.ElementNumber);
            Assert.Equal(1, ProtocolManager.SessionNumber);
            Assert.False(ProtocolManager.SessionInProgress);
            Assert.True(Engine.RunUntil(() => Screen().Contains("See you tomorrow"), 200));

            // Past the last element the session is over: not in progress, its cleanup resets the run number
            Assert.Equal(ProtocolStatus.NoSessionsRemaining, Done(ProtocolManager.ExecuteNextElement(false)));
            Assert.False(ProtocolManager.SessionInProgress);
            // -1 is the value the session cleanup leaves in the run number.
            Assert.Equal(-1, SettingsMenu.RunNumber);

            // A fresh (not resumed) element resets the run number before it runs
            Assert.Equal(ProtocolStatus.Success, ProtocolManager.TryUpdateProtocol(ProtocolSet, "A", 0, 2));
            SettingsMenu.RunNumber = 4;
            Assert.Equal(ProtocolStatus.Success, Done(ProtocolManager.ExecuteNextElement(false)));
            Assert.Equal(-1, SettingsMenu.RunNumber);
        }

        [Fact]
        public void ProtocolPlaceRules()
        {
            // No file exists under "nope", which counts as uninitialized rather than invalid.
            Assert.Equal(ProtocolStatus.Uninitialized, ProtocolManager.TryUpdateProtocol("nope", "A", 0, 0));
            // "B" is not listed in the file's Protocols.
            Assert.Equal(ProtocolStatus.InvalidProtocol, ProtocolManager.TryUpdateProtocol(ProtocolSet, "B", 0, 0));
            Assert.Equal(ProtocolStatus.InvalidProtocol, ProtocolManager.TryUpdateProtocol(ProtocolSet, "A", 0, -1));
            // The first session has three elements (indices 0 to 2), so index 3 is past its end.
            Assert.Equal(ProtocolStatus.ElementExceedsSessionLimit, ProtocolManager.TryUpdateProtocol(ProtocolSet, "A", 0, 3));
            Assert.Equal(ProtocolStatus.Success, ProtocolManager.TryUpdateProtocol(ProtocolSet, "A", 1, 0));
            // Session index 1 is Id 2, which holds a single element.
            Assert.Single(ProtocolManager.currentSession.sessionElements);

            // Past the last session the protocol is finished: nothing to run
            Assert.Equal(ProtocolStatus.Incomplete, ProtocolManager.TryUpdateProtocol(ProtocolSet, "A", 2, 0));
            Assert.Equal(ProtocolStatus.Incomplete, Done(ProtocolManager.ExecuteNextElement(false)));
            ProtocolManager.HardClearAll();
            // Once cleared, no protocol is loaded, and running an element reports Uninitialized.
            Assert.Equal(ProtocolStatus.Uninitialized, Done(ProtocolManager.ExecuteNextElement(false)));

            // An element of an unknown type makes the protocol invalid
            File.WriteAllText(DataManagement.PathForDataFile("Protocols", "bad.json", true),
                @"{""Version"":1,""Protocols"":{""A"":[1]},""Sessions"":[{""Id"":1,""Elements"":[1]}],""SessionElements"":[{""Id"":1,""Type"":""Dance""}]}");
            Assert.Equal(ProtocolStatus.InvalidProtocol, ProtocolManager.TryUpdateProtocol("bad", "A", 0, 0));

            ProtocolManager.DeleteProtocol(ProtocolSet);
            // After deletion the set reads as missing, the same as "nope" above.
            Assert.Equal(ProtocolStatus.Uninitialized, ProtocolManager.TryUpdateProtocol(ProtocolSet, "A", 0, 0));
        }

        [Fact]
        public void SessionPayloadHoldsTheTrialsByMeasurementAndIsWrappedForAParticipantId()
        {
            var nexus = new GameObject("Nexus").AddComponent<Nexus>();
            Nexus.vars.urlServer = "http://localhost/api";
            Nexus.vars.instance = "inst";
            Nexus.vars.appId = "app";
            Nexus.vars.apiKey = "key";
            NexusServerStandIn.AddPidParticipant("P1", "task9");
            nexus.LoginType = LoginType.pid;
            var logins = new List<LoginResponse>();
            nexus.session.OnLogin = r => logins.Add(r);
            nexus.session.Login("P1");
            // The login answer arrives through OnLogin over later frames, so frames are pumped
            // until it comes in.
            Assert.True(Engine.RunUntil(() => logins.Count > 0, 200));
            Assert.True(logins[0].loginSuccess);
            Engine.Run(5);

            Nexus.SetGameName("Flanker");
            // The unit and the first trial go into the first measurement; CreateNewMeasurement
            // starts a second one that receives the 300 and 280 trials.
            nexus.sessionData.set_measurement_unit_name("ms");
            nexus.sessionData.AddNewTrial(new Dictionary<string, object> { { "rt", 512 } });
            nexus.sessionData.CreateNewMeasurement();
            nexus.sessionData.AddNewTrial(new Dictionary<string, object> { { "rt", 300 } });
            nexus.sessionData.AddNewTrial(new Dictionary<string, object> { { "rt", 280 } });
            WebRequestResponseWithHandler sent = null;
            // SendSessionData is a coroutine, so it is started on the component and driven by
            // engine frames until its callback sets sent.
            nexus.StartCoroutine(nexus.sessionData.SendSessionData(r => sent = r));
            Assert.True(Engine.RunUntil(() => sent != null, 200));
            Assert.False(sent.HasError);

            // Exactly one session was posted; the wrapper's task and api_key come from the login
            // and Nexus.vars.
            JObject received = Assert.Single(NexusServerStandIn.Sessions());
            Assert.Equal("task9", (string)received["task"]);
            Assert.Equal("key", (string)received["api_key"]);
            JObject data = (JObject)received["data"];
            Assert.Equal("inst", (string)data["instance_code"]);
            Assert.Equal("task9", (string)data["SessionData"]["participantTaskId"]);
            Assert.Equal("app", (string)data["SessionData"]["appId"]);
            Assert.NotNull(data["SessionData"]["sessionCompletedUtc"]);
            Assert.Equal("Desktop", (string)data["ClientData"]["deviceType"]);
            Assert.Equal("Flanker", (string)data["details"]["gameType"]);
            JArray measurements = (JArray)data["details"]["measurements"];
            // Two measurements, in the order they were created, each holding only its own trials.
            Assert.Equal(2, measurements.Count);
            Assert.Equal("ms", (string)measurements[0]["measurement_unit"]);
            Assert.Equal(new[] { 512 }, measurements[0]["results"].Select(t => (int)t["rt"]));
            Assert.Equal(new[] { 300, 280 }, measurements[1]["results"].Select(t => (int)t["rt"]));
        }
    }
}
