using UnityEngine.Networking;

namespace RALNOFEN.Web
{
    // The outcome of a web request: its status code, the text of its reply (or of its error) and its result
    public class WebRequestResponseWithHandler
    {
        public int StatusCode { get; }
        public string Text { get; }
        public UnityWebRequest.Result Result { get; }

        public bool HasError => Result != UnityWebRequest.Result.Success;
        public string Error => HasError ? Text : null;

        public WebRequestResponseWithHandler(int statusCode, string text, UnityWebRequest.Result result)
        {
            StatusCode = statusCode;
            Text = text;
            Result = result;
        }
    }
}
