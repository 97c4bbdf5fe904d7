// Stands for the absent Nexus web API transport: instead of the network, NexusServerStandIn on this machine answers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using RALNOFEN.Web;
using UnityEngine.Events;
using UnityEngine.Networking;

namespace RALNOFEN.NexusSpace
{
    public class NexusRequests
    {
        // The last request sent, with its reply
        public UnityWebRequest UWebRequest { get; private set; }

        // Called with the reply text of every request that succeeds
        public UnityEvent<string> OnPOSTFinished = new UnityEvent<string>();

        // Signs in with a Nexus account
        public IEnumerator Authenticate(string username, string password)
        {
            yield return Request(new Dictionary<string, object>
            {
                { "username", username },
                { "password", password },
                { "app_id", Nexus.vars.appId },
                { "instance", Nexus.vars.instance }
            }, Nexus.vars.urlServer + "/authentication/login/", "POST", JsonHeader());
        }

        // Signs in with a participant ID
        public IEnumerator Authenticate(string prefix)
        {
            yield return Request(new Dictionary<string, object>
            {
                { "pid", prefix },
                { "app_id", Nexus.vars.appId },
                { "api_key", Nexus.vars.apiKey },
                { "instance", Nexus.vars.instance }
            }, Nexus.vars.urlServer + "/authentication/pid/", "POST", JsonHeader());
        }

        public IEnumerator RefreshAuthentication(string token, string url, string appId, string instance)
        {
            yield return Request(new Dictionary<string, object>
            {
                { "refresh", token },
                { "app_id", appId },
                { "instance", instance }
            }, url, "POST", JsonHeader());
        }

        public IEnumerator Request(byte[] data, string uri, string type, Dictionary<string, string> header, bool useJSON = true,
            Action<WebRequestResponseWithHandler> callback = null)
        {
            yield return Send(data == null || data.Length == 0 ? null : Encoding.UTF8.GetString(data), uri, type, header, callback);
        }

        public IEnumerator Request(Dictionary<string, object> data, string uri, string type, Dictionary<string, string> header, bool useJSON = true,
            Action<WebRequestResponseWithHandler> callback = null)
        {
            string body = data == null ? null
                : useJSON ? JsonConvert.SerializeObject(data)
                : string.Join("&", data.Select(x => Uri.EscapeDataString(x.Key) + "=" + Uri.EscapeDataString(Convert.ToString(x.Value))));
            yield return Send(body, uri, type, header, callback);
        }

        private IEnumerator Send(string body, string uri, string type, Dictionary<string, string> header,
            Action<WebRequestResponseWithHandler> callback)
        {
            var request = new UnityWebRequest(uri, type);
            UWebRequest = request;

            // The reply comes on a later frame, as over a network
            yield return null;

            NexusServerStandIn.Reply reply = NexusServerStandIn.Answer(type, uri, header ?? new Dictionary<string, string>(), body);
            UnityStandIn.Web.Answer(request, reply.Code, reply.Text, reply.ConnectionError);

            if (request.result == UnityWebRequest.Result.Success)
            {
                OnPOSTFinished.Invoke(reply.Text ?? "");
            }

            callback?.Invoke(new WebRequestResponseWithHandler((int)reply.Code, reply.ConnectionError ?? reply.Text, request.result));
        }

        private static Dictionary<string, string> JsonHeader()
        {
            return new Dictionary<string, string> { { "Content-Type", "application/json" } };
        }
    }
}
