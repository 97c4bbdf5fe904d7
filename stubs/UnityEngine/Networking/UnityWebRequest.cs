// Stand-in for the Unity engine: UnityWebRequest as a data holder; this machine has no network, so a sent request fails.
using System.Text;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        internal byte[] m_Data;
        public byte[] data => m_Data;
        public string text => m_Data == null ? null : Encoding.UTF8.GetString(m_Data);
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }

    public class UnityWebRequest
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError, DataProcessingError }

        public UnityWebRequest() { }
        public UnityWebRequest(string url) { this.url = url; }
        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }

        public string url { get; set; }
        public string method { get; set; } = "GET";
        public DownloadHandler downloadHandler { get; set; } = new DownloadHandler();
        public long responseCode { get; internal set; }
        public Result result { get; internal set; } = Result.InProgress;
        public string error { get; internal set; }
        public bool isNetworkError => result == Result.ConnectionError;
        public bool isHttpError => result == Result.ProtocolError;

        // No network calls ever: the request ends on the next frame as a connection error.
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var op = new UnityWebRequestAsyncOperation { webRequest = this };
            UnityStandIn.Engine.NextFrame(() => { UnityStandIn.Web.Answer(this, 0, null, "no network on this machine"); op.Complete(); });
            return op;
        }
    }
}

namespace UnityStandIn
{
    using UnityEngine.Networking;

    // How a stand-in server on this machine answers a request: code, body, and an error (a connection error when set).
    public static class Web
    {
        public static void Answer(UnityWebRequest request, long responseCode, string text, string error = null)
        {
            request.responseCode = responseCode;
            if (request.downloadHandler == null) request.downloadHandler = new DownloadHandler();
            request.downloadHandler.m_Data = text == null ? null : System.Text.Encoding.UTF8.GetBytes(text);
            request.error = error ?? (responseCode >= 400 ? "HTTP/1.1 " + responseCode : null);
            request.result = error != null ? UnityWebRequest.Result.ConnectionError
                : responseCode >= 400 ? UnityWebRequest.Result.ProtocolError : UnityWebRequest.Result.Success;
        }
    }
}
