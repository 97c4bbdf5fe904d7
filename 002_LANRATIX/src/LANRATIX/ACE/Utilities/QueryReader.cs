/*
 * Parses key=value pairs from a URL's query string, defaulting to the page URL from
 * Application.absoluteURL, and checks them for login parameters. GetStringQueryParams turns the
 * values into strings. ValidLoginParameters requires auth, pid and lang, with auth equal to "pid".
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace LANRATIX.ACE.Utilities
{
    public class QueryReader
    {
        public static Dictionary<string, string> GlobalQueryParams;

        public static Dictionary<string, object> GetQueryParams(string url = "")
        {
            // An empty string selects the page URL. A null url throws here.
            if (url.Equals(""))
                url = Application.absoluteURL;
            
            return ReadQuerysFromURL(url);
        }

        public static Dictionary<string, string> GetStringQueryParams(string url = "")
        {
            var query = GetQueryParams(url);
            var queryStrings = new Dictionary<string, string>();
            // Null means the URL had no '?'. This passes through as null instead of an empty
            // dictionary.
            if (query == null) return null;

            foreach(var value in query)
            {
                
                queryStrings.Add(value.Key, value.Value.ToString());
            }

            return queryStrings;
        }

        public static bool ValidLoginParameters(Dictionary<string, string> queryParams = null)
        {
            // A dictionary the caller passes in is checked as is, without reading the URL.
            var query = queryParams == null? GetStringQueryParams("") : queryParams;
            if (query == null)
            {
                DebugX.Log("Querys for login not found");
                return false;
            }
            
            if (!query.ContainsKey("auth") || !query.ContainsKey("pid") || !query.ContainsKey("lang"))
            {
                DebugX.Log("Querys for login not found");
                return false;
            }
            if (!query["auth"].ToString().Equals("pid"))
            {
                DebugX.Log("Auth is not PID");
                return false;
            }

            return true;
        }

        private static Dictionary<string, object> ReadQuerysFromURL(string url)
        {
            string queryString = null;
            var queryInitIndex = url.IndexOf('?');

            if (queryInitIndex == -1)
            {
                return null;
            }

            if (queryInitIndex >= 0)
            {
                // A '?' as the last character gives an empty query string, which yields an empty
                // dictionary.
                queryString = (queryInitIndex < (url.Length - 1))
                    ? url.Substring(queryInitIndex + 1)
                    : string.Empty;
                
            }

            var keys = queryString.Split('&');
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            foreach (var key in keys)
            {
                var keysValue = key.Split('=');
                // A piece without '=' is skipped. "a=b=c" keeps only "b". A key that repeats makes
                // Add throw.
                if (keysValue.Length < 2) continue;
                parameters.Add(keysValue[0],keysValue[1]);
            }
            


            return parameters;
        }
    }
}
