using System;
using System.Collections.Generic;
using RALNOFEN.Parameters;
using UnityEngine;

namespace Algorithm.RandomSequenceConstraint
{
    [PropertyGroupTitle("Maximum Consecutive Constraint Element", "")]
    [PropertyChoiceTitle("Maximum Consecutive Constraint", "")]
    [IntFieldDisplay("MaxConsecutive", "Max Consecutive Occurrences", 3, 1)]
    public class MaxConsecutiveConstraint : CommonPropertyGroup, IRandomSequenceConstraint
    {
        [DisplayInputField("MaxConsecutive")] 
        public int MaxConsecutive { get; set; }
        
        /// <summary>
        /// The history needed equals the run length checked, so selectors keep only MaxConsecutive
        /// recent items.
        /// </summary>
        public int HistoryDepth => MaxConsecutive;

        public void Initialize() { }
        
        /// <summary>
        /// Tests candidate against a list of recent items
        /// Returns false if this candidate occurence would go over the maximum consecutive amount
        /// </summary>
        public bool IsAllowed(int candidate, List<int> recentItems)
        {
            // There are too few items to already hold a full run, so any candidate is allowed.
            if (recentItems.Count < MaxConsecutive)
            {
                return true;
            }

            int consecutiveCount = 0;

            // Look backwards to check last MaxConsecutive items
            for (int i = recentItems.Count - 1; i >= 0; i--)
            {
                // If its different, we can break early and return true
                if (recentItems[i] != candidate)
                {
                    break;
                }
                
                consecutiveCount++;
                
                // Example: MaxConsecutive 3 rejects A after A,A,A but allows it after B,A,A.
                if (consecutiveCount >= MaxConsecutive)
                {
                    return false;
                }
            }

            return true;
        }
    }
}
