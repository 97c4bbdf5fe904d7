/*
 * Deep equality for values shaped like parsed JSON. Compare dispatches on the runtime type: object
 * arrays go to CompareArrays, string-keyed dictionaries go to CompareDictionaries, and both call
 * Compare back on each element or value. Two values match only when they are the same reference,
 * or when they share the exact runtime type and their contents match. So a boxed int 1 and a boxed
 * long 1 compare false.
 */
using System.Collections.Generic;

namespace LANRATIX.ACE.Assets.AlriDex.Utils
{
    public static class EqualityTests
    {
        public static bool CompareDictionaries(Dictionary<string, object> dic1, Dictionary<string, object> dict2)
        {
            if (ReferenceEquals(dic1, dict2)) return true;
            if (dic1 == null || dict2 == null) return false;
            // Equal counts plus every key of the first being found in the second means the two key
            // sets are identical, so keys are never checked in the other direction.
            if (dic1.Count != dict2.Count) return false;

            foreach (KeyValuePair<string, object> pair in dic1)
                if (!dict2.TryGetValue(pair.Key, out object secondDictValue))
                    return false;
                else if (!Compare(pair.Value, secondDictValue)) return false;

            return true;
        }

        public static bool CompareArrays(object[] array1, object[] array2)
        {
            // This is a reference check, so the same array, or two nulls, returns true before any
            // element is visited.
            if (array1 == array2) return true;
            if (array1 == null || array2 == null) return false;

            if (array1.Length != array2.Length) return false;

            for (int i = 0; i < array1.Length; i++)
                if (!Compare(array1[i], array2[i])) return false;

            return true;
        }

        public static bool Compare(object firstValue, object secondValue)
        {
            if (ReferenceEquals(firstValue, secondValue)) return true;
            if (firstValue == null || secondValue == null) return false;
            if (firstValue.GetType() != secondValue.GetType()) return false;
            return firstValue is object[] objectArray ? CompareArrays(objectArray, (object[])secondValue) :
                firstValue is Dictionary<string, object> ? CompareDictionaries(
                    (Dictionary<string, object>)firstValue, (Dictionary<string, object>)secondValue) :
                firstValue is string ? ((string)firstValue).Equals((string)secondValue) :
                firstValue.Equals(secondValue);
        }
    }
}
