// Stand-in for the ImaginationOverflow Universal Deep Linking plug-in: the link event and the parsed query of a link.
using System;
using System.Collections.Generic;

namespace ImaginationOverflow.UniversalDeepLinking
{
    public class LinkActivation
    {
        internal LinkActivation(string rawQueryString, Dictionary<string, string> queryString)
        {
            RawQueryString = rawQueryString;
            QueryString = queryString;
        }

        public string RawQueryString { get; }
        public Dictionary<string, string> QueryString { get; }
    }

    public class DeepLinkManager
    {
        public static DeepLinkManager Instance { get; } = new DeepLinkManager();

        public event Action<LinkActivation> LinkActivated;

        internal void Activate(LinkActivation link) => LinkActivated?.Invoke(link);
    }
}

namespace UnityStandIn
{
    // Test and start hook: the app is opened through a link, as the operating system would do.
    public static class DeepLinks
    {
        public static void Open(string uri)
        {
            int q = uri.IndexOf('?');
            string raw = q < 0 ? "" : uri.Substring(q + 1);
            var query = new System.Collections.Generic.Dictionary<string, string>();
            foreach (var pair in raw.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = pair.IndexOf('=');
                string key = Uri.UnescapeDataString(eq < 0 ? pair : pair.Substring(0, eq));
                query[key] = eq < 0 ? "" : Uri.UnescapeDataString(pair.Substring(eq + 1).Replace('+', ' '));
            }
            ImaginationOverflow.UniversalDeepLinking.DeepLinkManager.Instance.Activate(
                new ImaginationOverflow.UniversalDeepLinking.LinkActivation(raw, query));
        }
    }
}
