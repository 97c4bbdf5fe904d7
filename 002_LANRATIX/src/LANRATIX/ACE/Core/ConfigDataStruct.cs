/*
 * Holds two display flags bound by Newtonsoft.Json to the JSON keys showScore and showStars.
 */
namespace LANRATIX.ACE.Core
{
    public struct ConfigDataStruct
    {
        [Newtonsoft.Json.JsonProperty(PropertyName = "showScore")]
        public bool showScore;
        [Newtonsoft.Json.JsonProperty(PropertyName = "showStars")]
        public bool showStars;
    }
}
