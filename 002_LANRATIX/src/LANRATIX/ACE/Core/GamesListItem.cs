/*
 * Maps the JSON keys enabled, name and order to string fields through Newtonsoft.Json, so Enabled
 * is text.
 */
namespace LANRATIX.ACE.Core
{
    public struct GamesListItem
    {
        [Newtonsoft.Json.JsonProperty(PropertyName = "enabled")]
        public string Enabled;

        [Newtonsoft.Json.JsonProperty(PropertyName = "name")]
        public string Name;

        [Newtonsoft.Json.JsonProperty(PropertyName = "order")]
        public string Order;
    }
}
