using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using RALNOFEN.NexusSpace;
using RALNOFEN.Web;
using UnityEngine;
using UnityStandIn;
using Xunit;

namespace Games.Tests
{
    public class NexusTests : StandInTestBase
    {
        private static Nexus NewNexus()
        {
            var nexus = new GameObject("Nexus").AddComponent<Nexus>();
            Nexus.vars.urlServer = "http://localhost/api";
            Nexus.vars.appId = "app";
            Nexus.vars.apiKey = "key";
            Nexus.vars.demographicsType = "demographics";
            return nexus;
        }

        private static LoginResponse Login(Nexus nexus, string user, string password)
        {
            var responses = new List<LoginResponse>();
            nexus.session.OnLogin = r => responses.Add(r);
            nexus.session.Login(user, password);
            // RunUntil returns false if no response arrives within its limit of 200, so a lost
            // callback fails the test instead of hanging it.
            Assert.True(Engine.RunUntil(() => responses.Count > 0, 200));
            Engine.Run(5);
            return responses[0];
        }

        private static IEnumerator Then(IEnumerator inner, System.Action after)
        {
            // Yielding the inner enumerator makes the coroutine runner finish it first, so after
            // runs only once inner has ended.
            yield return inner;
            after();
        }

        [Fact]
        public void LoginDemographicsAndSessionUploadGoThroughTheServer()
        {
            Nexus nexus = NewNexus();
            JObject alice = NexusServerStandIn.AddParticipant("alice", "pw", "study1", "task1", new JObject { ["level"] = 2 });

            Assert.False(Login(nexus, "bob", "nope").loginSuccess);
            Assert.False(Nexus.UserIsLogged());
            Assert.True(Login(nexus, "alice", "pw").loginSuccess);
            Assert.True(Nexus.UserIsLogged());
            Assert.Equal((string)alice["id"], NexusGlobalVar.UserId);

            Nexus.AddExtraDemographicsData(new Dictionary<string, object> { { "age", 30 } });
            Nexus.SendDemographicsData();
            Engine.Run(10);
            // A fresh session object shows that the age came back from the server and not from the
            // object that sent it.
            var readBack = new NexusUserSession();
            bool loaded = false;
            nexus.StartCoroutine(Then(readBack.LoadFromServer(), () => loaded = true));
            Assert.True(Engine.RunUntil(() => loaded, 200));
            // Convert.ToInt64 accepts whatever numeric type the read-back data holds, so the check
            // does not depend on the value being boxed as int or long.
            Assert.Equal(30L, System.Convert.ToInt64(readBack.demographicData["age"]));

            Nexus.SetGameName("Flanker");
            nexus.sessionData.AddNewTrial(new Dictionary<string, object> { { "rt", 0.5 }, { "correct", true } });
            WebRequestResponseWithHandler sent = null;
            nexus.StartCoroutine(nexus.sessionData.SendSessionData(r => sent = r));
            Assert.True(Engine.RunUntil(() => sent != null, 200));
            Assert.False(sent.HasError);
            JObject session = Assert.Single(NexusServerStandIn.Sessions());
            Assert.Contains("0.5", session.ToString());
        }
    }
}
