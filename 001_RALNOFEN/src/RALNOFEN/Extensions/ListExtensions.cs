using System;
using System.Collections.Generic;
using System.Linq;

namespace RALNOFEN.Extensions
{
    public static class ListExtensions
    {
        private static readonly Random random = new Random();

        // Fisher-Yates shuffle, in place.  Declared on IList<T> so that it binds ahead of Enumerable.Shuffle
        public static void Shuffle<T>(this IList<T> list)
        {
            for (int i = list.Count - 1; i > 0; i--)
            {
                int j = random.Next(i + 1);
                T temp = list[i];
                list[i] = list[j];
                list[j] = temp;
            }
        }

        // A shuffled copy
        public static List<T> Shuffled<T>(this IEnumerable<T> source)
        {
            List<T> copy = source.ToList();
            copy.Shuffle();
            return copy;
        }
    }
}
