/*
 * Extension methods that shuffle an array or a list in place with a Fisher–Yates pass driven by an
 * injected INumberGenerator.
 */
using System.Collections.Generic;
using LANRATIX.ACE.Core;

namespace AlriDex.Utils {
    public static class ArrayUtils {
        public static void Shuffle<T> (this T[] array, INumberGenerator numberGenerator, int startIndex = 0) {
            for (int i = array.Length, j = startIndex; j < i; j++) {
                var element = array [j];
                // Each position j is swapped with an index drawn from Range(j, Length), so only
                // positions at or after j are candidates. Elements before startIndex are never
                // moved.
                var randIndex = numberGenerator.Range (j, i);
                array [j] = array [randIndex];
                array [randIndex] = element;
            }
        }

        public static void Shuffle<T> (this IList<T> list, INumberGenerator numberGenerator) {
            for (int i = list.Count, j = 0; j < i; j++) {
                var element = list [j];
                var randIndex = numberGenerator.Range (j, i);
                list [j] = list [randIndex];
                list [randIndex] = element;
            }
        }
    }
}
