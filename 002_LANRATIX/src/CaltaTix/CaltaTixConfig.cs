/*
 * Describes the JSON shape of a session config. Sessions and each session's Batteries are
 * Required.Always, so Newtonsoft rejects JSON where either is missing or null. Password and
 * LockoutMinutes are optional. Both ToString overrides print every field.
 */
using System;
using System.Linq;
using Newtonsoft.Json;

namespace CaltaTix
{
    public class CaltaTixConfig
    {
        [JsonProperty(Required = Required.Always)]
        public CaltaTixSession[] Sessions { get; set; } = Array.Empty<CaltaTixSession>();


        public override string ToString()
        {
            var sessionsString = string.Join(", ", Sessions.Select(x => x.ToString()));
            return $"{nameof(CaltaTixConfig)}{{{nameof(Sessions)}={sessionsString}}}";
        }
    }

    public class CaltaTixSession
    {
        public string Password { get; set; } = "";

        [JsonProperty(Required = Required.Always)]
        public string[] Batteries { get; set; } = Array.Empty<string>();

        public int LockoutMinutes { get; set; } = 0;


        /// <summary>
        /// HasPassword is false for a null or empty password. HasLockoutTime is true only for
        /// positive minutes, so 0 or a negative value means no lockout. JsonIgnore keeps both out
        /// of the JSON.
        /// </summary>
        [JsonIgnore] public bool HasPassword => !string.IsNullOrEmpty(Password);
        [JsonIgnore] public bool HasLockoutTime => LockoutMinutes > 0;

        public override string ToString()
        {
            return $"{nameof(Password)}: {Password}, {nameof(LockoutMinutes)}: {LockoutMinutes}, {nameof(Batteries)}: {string.Join(", ", Batteries)}";
        }
    }
}
