/*
 * Supplies the per-item count lists that the without-replacement selector uses to fill each deck.
 * There are three interchangeable forms: one of each item, a shared amount per item, or counts
 * parsed from a text field. Each UniqueItemCounts read builds a new list from the current property
 * values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALNOFEN.Parameters;

namespace Algorithm.ItemSelector
{
    [PropertyChoiceTitle("One of each", "OneOfEach")]
    [IntFieldDisplay("UniqueItemsCount", "Unique Items Count", 10, 1)]
    public class RandomWithoutReplacementUniqueItemsByCount : CommonPropertyGroup, IRandomWithoutReplacementUniqueItems
    {
        [DisplayInputField("UniqueItemsCount")] 
        public int UniqueItemsCount { get; set; }


        /// <summary>
        /// E.g. UniqueItemsCount 4 gives [1,1,1,1].
        /// </summary>
        public List<int> UniqueItemCounts => Enumerable.Repeat(1, UniqueItemsCount).ToList();
    }
    
    [PropertyChoiceTitle("Same amount of each", "SameAmountOfEach")]
    [IntFieldDisplay("UniqueItemsCount", "Unique Items Count", 10, 1)]
    [IntFieldDisplay("AmountOfEach", "Amount of Each", 1, 1)]
    public class RandomWithoutReplacementUniqueItemsByAmount : CommonPropertyGroup, IRandomWithoutReplacementUniqueItems
    {
        [DisplayInputField("UniqueItemsCount")] 
        public int UniqueItemsCount { get; set; }
        [DisplayInputField("AmountOfEach")] 
        public int AmountOfEach { get; set; }

        /// <summary>
        /// E.g. 3 items with AmountOfEach 2 gives [2,2,2].
        /// </summary>
        public List<int> UniqueItemCounts => Enumerable.Repeat(AmountOfEach, UniqueItemsCount).ToList();
    }
    
    [PropertyChoiceTitle("Custom amount of each", "DifferentAmountOfEach")]
    [StringFieldDisplay("ItemCounts", "Custom Counts", "1,2,3,1,2,3,1,2,3")]
    public class RandomWithoutReplacementUniqueItemsByCustomAmount : CommonPropertyGroup, IRandomWithoutReplacementUniqueItems
    {
        [DisplayInputField("ItemCounts")]
        public string ItemCounts { get; set; }

        /// <summary>
        /// Parses on every read, so a malformed string throws whenever the list is requested rather
        /// than when it is set.
        /// </summary>
        public List<int> UniqueItemCounts => ParseItemCounts(ItemCounts);

        private List<int> ParseItemCounts(string itemCounts)
        {
            // Expects something to be in the form of "5,4,3,2,1" for five total elements with quantities from 5 of the first element to 1 of the last element
            if (string.IsNullOrWhiteSpace(itemCounts))
            {
                // Null, empty or whitespace-only input is rejected before splitting.
                throw new ArgumentException("Item counts cannot be empty.");
            }

            // Any of these characters separates counts, and empty pieces are dropped, so "1, 2;;3"
            // parses to [1,2,3].
            char[] delimiters = new[] { ',', ';', '|', ':', ' ', '\t', '\r', '\n' };

            // Split the string and parse each part
            string[] parts = itemCounts.Split(delimiters, System.StringSplitOptions.RemoveEmptyEntries);
            List<int> counts = new List<int>();

            int index = 0;
            foreach (string part in parts)
            {
                string trimmedPart = part.Trim();
                // Zero is accepted, while negatives or non-numbers throw with the position of the
                // offending entry; e.g. "1,x" reports index 1.
                if (int.TryParse(trimmedPart, out int count) && count >= 0)
                {
                    counts.Add(count);
                }
                else
                {
                    throw new ArgumentException($"Item counts must be positive integers, got item count of \"{trimmedPart}\" for index {index}");
                }
                index++;
            }

            return counts;
        }
    }
}
