/*
 * Draws each item uniformly at random from 0 to UniqueItemsCount-1, choosing only among the
 * candidates that every configured constraint allows. A rolling history of recent picks is what
 * the constraints check against. Initialize sizes that history, so it must run before GetNextItem.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALNOFEN.Parameters;
using Algorithm.RandomSequenceConstraint;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace Algorithm.ItemSelector
{
    [PropertyGroupTitle("Random With Replacement", "")]
    [IntFieldDisplay("UniqueItemsCount", "Unique Items Count", 10, 1)]
    public class RandomWithReplacementItemSelector : ItemSelectorBase
    {
        private readonly Random random = new Random();
        private List<int> recentItems;
        private int maxHistoryDepth;
        [DisplayInputField("UniqueItemsCount")]
        public int UniqueItemsCount { get; set; }

        [PropertyGroupList("Constraints", true)]
        [AppendAddition(typeof(MaxConsecutiveConstraint))]
        public List<IRandomSequenceConstraint> Constraints { get; set; }
        
        public override void Initialize()
        {
            foreach (IRandomSequenceConstraint constraint in Constraints)
            {
                constraint.Initialize();
            }
            recentItems = new List<int>();
            // Depth is the largest HistoryDepth, and at least 1; Append(1) also keeps Max from
            // running on an empty list when there are no constraints.
            maxHistoryDepth = Constraints.Select(c => c.HistoryDepth).Append(1).Max();
        }

        public override int NaturalCount => UniqueItemsCount;

        public override int GetNextItem()
        {
            List<int> allowedItems = Enumerable.Range(0, UniqueItemsCount).Where(IsCandidateAllowed).ToList();
            
            // If the constraints rule out every item, the pick falls back to any item and is not
            // added to the history.
            if (allowedItems.Count == 0)
            {
                return random.Next(UniqueItemsCount);
            }

            int randomAllowedIndex = random.Next(allowedItems.Count);

            int selected = allowedItems[randomAllowedIndex];

            if (recentItems.Count >= maxHistoryDepth)
            {
                // Drops the oldest pick so the history never holds more than maxHistoryDepth
                // items.
                recentItems.RemoveAt(0);
            }
            recentItems.Add(selected);

            return selected;
        }
        
        private bool IsCandidateAllowed(int candidate)
        {
            List<int> relevantRecentItems = recentItems.TakeLast(maxHistoryDepth).ToList();
            return Constraints.All(constraint => constraint.IsAllowed(candidate, relevantRecentItems));
        }
    }
}
