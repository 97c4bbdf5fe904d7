/*
 * Holds a profile record that Newtonsoft.Json maps to the JSON keys type, id and pid, with Type as
 * a string list.
 */
using System;
using System.Collections.Generic;

namespace LANRATIX.ACE.Core
{
    public struct CloudProfileData
    {
        [Newtonsoft.Json.JsonProperty(PropertyName = "type")]
        public List<string> Type;

        [Newtonsoft.Json.JsonProperty(PropertyName = "id")]
        public string Id;

        [Newtonsoft.Json.JsonProperty(PropertyName = "pid")]
        public string Pid;
    }
}
