/*
 * Adds a dictionary extension that sets the value for a key, replacing an existing entry or adding
 * a new one, so no exception is thrown when the key is already present.
 */
using System.Collections.Generic;

namespace LANRATIX.ACE.Utilities
{
    public static class CollectionUtilities
    {
        public static void UpdateValue<T,V>(this IDictionary<T, V> dictionary, T key, V value)
        {
            if (dictionary.ContainsKey(key))
                dictionary[key] = value;
            else
                dictionary.Add(key, value);
        }
    }
}
