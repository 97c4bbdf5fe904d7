/*
 * Holds a URL string as a persistent singleton and derives a short name from its last path
 * segment. The first instance claims Get and survives scene loads; later instances are destroyed.
 */
using System;
using LANRATIX.ACE.Core.PlatformSpecifics;
using UnityEngine;

namespace LANRATIX.ACE.Core
{
    public class UrlManager : BaseComponent
    {

        // Static singleton property
        public static UrlManager Get { get; set; }

        public string UrlSubset = "";

        protected override void Awake()
        {
            if (Get == null)
            {
                Get = this;
                DontDestroyOnLoad(gameObject);
            }
            else
            {
                if (Get != this)
                {
                    // Destroy is deferred to the end of the frame, so the duplicate still exists
                    // for the rest of this frame.
                    Destroy(gameObject);
                }
            }
        }

        public void SetUrl(string url)
        {
            UrlSubset = url;
        }

        /// <summary>
        /// Example: a/b/ splits into [a, b, empty], so b is used; a/b also gives b; a string with
        /// no slash is returned whole. The fixed host suffix is then removed from the result.
        /// </summary>
        public string UrlSplit
        {
            get
            {
                var split = UrlSubset.Split('/');
                if (split.Length >= 2)
                {
                    if (split[split.Length - 1] == "")
                    {
                        return split[split.Length - 2].Replace(".surge.sh", "");
                    }
                    else
                    {
                        return split[split.Length - 1].Replace(".surge.sh", "");
                    }
                }
                else
                {
                    return split[split.Length - 1].Replace(".surge.sh", "");
                }
            }
        }
    }
}
