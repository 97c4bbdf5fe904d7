/*
 * Pads an array with default values up to a fixed length, returns the same array if it already
 * fits, and throws if it is longer.
 */
using System;
using System.Linq;

namespace OggVorbisEncoder
{
    internal static class ArrayExtensions
    {
        public static TElement[] ToFixedLength<TElement>(this TElement[] input, int fixedLength)
        {
            if (input == null)
            {
                throw new ArgumentNullException("input");
            }

            if (input.Length == fixedLength)
            {
                return input;
            }

            if (input.Length > fixedLength)
            {
                throw new IndexOutOfRangeException(string.Format("{0} of size [{1}] is greater than {2} of [{3}]", "input", input.Length, "fixedLength", fixedLength));
            }

            // Example: an int array of length 3 with fixedLength 5 gives a new array ending in two
            // zeros, and the input array is left as it was.
            var padcount = fixedLength - input.Length;
            var padding = Enumerable.Range(0, padcount).Select(s => default(TElement));
            return input.Concat(padding).ToArray();
        }
    }
}
