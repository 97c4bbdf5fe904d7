/*
 * Holds the two numbers of one comparison trial as display strings and float values, and records
 * which is larger. The string constructor accepts whole numbers, decimals, and fractions written
 * as a/b. It converts both to floats and fills the larger, smaller and ordered properties. The int
 * constructor sets only the two ordered values. SwapValues reverses the on-screen order, which the
 * comparison task reads to decide the correct index.
 */
using UnityEngine;

namespace EFMatComparison
{
    public class EFMatComparisonNumberPair
    {
        public string LargerNumber { get; private set; }
        public string SmallerNumber { get; private set; }
        public float LargerNumberValue { get; private set; }
        public float SmallerNumberValue { get; private set; }

        public string Number1 { get; private set; }
        public string Number2 { get; private set; }
        public float Number1Value { get; private set; }
        public float Number2Value { get; private set; }

        private System.Random rand = new System.Random();

        public EFMatComparisonNumberPair(int num1, int num2)
        {
            Number1Value = num1;
            Number2Value = num2;
        }

        /// <summary>
        /// Both strings must be non-null, since Contains is called on them directly.
        /// </summary>
        public EFMatComparisonNumberPair(string num1, string num2)
        {
            // Convert num1 and num2 to floats
            float num1Float, num2Float;

            // Check if num1 is a fraction or a number
            if (num1.Contains("/"))
            {
                // Split num1 into numerator and denominator
                string[] num1Parts = num1.Split('/');
                // Only the first two parts after splitting on '/' are used, so "1/2/3" reads as
                // 1/2. Non-integer parts such as "1.5/2" make int.Parse throw a FormatException. A
                // zero denominator does not throw: float division gives infinity, or NaN for 0/0.
                int num1Numerator = int.Parse(num1Parts[0]);
                int num1Denominator = int.Parse(num1Parts[1]);
                num1Float = (float)num1Numerator / (float)num1Denominator;
            }
            else
            {
                // float.Parse follows the current culture, so the decimal separator it expects
                // depends on the device settings.
                num1Float = float.Parse(num1);
            }

            // Check if num2 is a fraction or a number
            if (num2.Contains("/"))
            {
                // Split num2 into numerator and denominator
                string[] num2Parts = num2.Split('/');
                int num2Numerator = int.Parse(num2Parts[0]);
                int num2Denominator = int.Parse(num2Parts[1]);
                num2Float = (float)num2Numerator / (float)num2Denominator;
            }
            else
            {
                num2Float = float.Parse(num2);
            }

            // Compare two floats to find larger and smaller numbers
            if (num1Float > num2Float)
            {
                // For "3/4" and "0.5", 0.75 is greater than 0.5, so "3/4" becomes LargerNumber.
                LargerNumber = num1;
                LargerNumberValue = num1Float;
                SmallerNumber = num2;
                SmallerNumberValue = num2Float;
            }
            else
            {
                // Equal values land here, so on a tie num2 counts as larger. For "1/2" and "0.5"
                // both are 0.5, and LargerNumber is "0.5".
                LargerNumber = num2;
                LargerNumberValue = num2Float;
                SmallerNumber = num1;
                SmallerNumberValue = num1Float;
            }

            // Set Number1 and Number2 based on num1 and num2
            Number1 = num1;
            Number2 = num2;
            Number1Value = num1Float;
            Number2Value = num2Float;
        }

        /// <summary>
        /// Swaps only the ordered Number1/Number2 strings and values; the Larger and Smaller
        /// properties keep their values. Returns the same instance for chaining. After swapping
        /// "3/4","0.5", Number1Value is 0.5, so the task's correct index changes from 0 to 1.
        /// </summary>
        public EFMatComparisonNumberPair SwapValues()
        {
            string tempString = Number1;
            string tempString2 = Number2;
            float tempFloat = Number1Value;
            float tempFloat2 = Number2Value;

            Number1 = tempString2;
            Number2 = tempString;
            Number1Value = tempFloat2;
            Number2Value = tempFloat;

            return this;
        }
    }
}
