/*
 * Turns a sequence of ints into a LightJson array, one number element per int.
 */
using System.Collections.Generic;
using System.Linq;
using LightJson;

namespace RALNOFEN.Utility
{
    public static class JsonExtensions
    {
        public static JsonArray ToJsonArray(this IEnumerable<int> values)
        {
            return new JsonArray(values.Select(x => (JsonValue)x).ToArray());
        }
    }
}
