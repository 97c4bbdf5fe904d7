/*
 * Holds, as static fields read by NumberLineTask, the number line range and the card numbers for
 * each number set. Each set has a short practice list and a longer main list, with entries as
 * text, and fractions written as numerator/denominator.
 */
using System.Collections.Generic;

namespace EFMatNumberLine
{
    public class NumberLineNumberSets
    {
        public enum NumberSet
        {
            /// <summary>
            /// Dropdown indices are compared against these values, so this order must match the
            /// dropdown. MAX is not a set.
            /// </summary>
            WholeNumbers = 0,
            Fractions,
            MAX
        }

        // Number line range for each set
        public static int wholeNumbersMinValue = 0;
        /// <summary>
        /// These ranges match the bounds NumberLineTask gives the line (0 to 1000 and 0 to 1).
        /// Their difference is the divisor for percentage error, for example 1000 for whole
        /// numbers.
        /// </summary>
        public static int wholeNumbersMaxValue = 1000;
        public static int fractionsMinValue = 0;
        public static int fractionsMaxValue = 1;

        // Practice problems for each set
        public static List<string> wholeNumbersPractice = new List<string>()
        {
            "500",
            "850",
            "150"
        };

        /// <summary>
        /// Each main list holds 22 entries, the number of cards NumberLineTask draws per main
        /// stage. Each practice list must keep at least three entries, because the task reads
        /// indexes 0 to 2.
        /// </summary>
        public static List<string> wholeNumbers = new List<string>()
        {
            "3",
            "7",
            "19",
            "52",
            "103",
            "158",
            "240",
            "297",
            "346",
            "391",
            "438",
            "475",
            "502",
            "586",
            "613",
            "690",
            "721",
            "760",
            "835",
            "874",
            "907",
            "962"
        };

        public static List<string> fractionsPractice = new List<string>()
        {
            "1/2",
            "2/6",
            "6/8"
        };

        public static List<string> fractions = new List<string>()
        {
            "1/15",
            "1/12",
            "1/10",
            "1/8",
            "1/6",
            "1/5",
            "2/9",
            "1/4",
            "3/10",
            "1/3",
            "3/8",
            "5/12",
            "4/9",
            "3/5",
            "5/8",
            "2/3",
            "3/4",
            "4/5",
            "5/6",
            "7/8",
            "10/11",
            "13/14"
        };
    }
}
