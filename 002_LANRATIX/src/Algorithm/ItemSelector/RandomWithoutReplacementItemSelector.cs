/*
 * Serves items from decks: each deck holds every item as many times as UniqueItems specifies,
 * ordered by a constrained generator. A new deck is built whenever the current one runs out.
 * Initialize captures the per-item counts and their total, which NaturalCount reports, so it must
 * run before GetNextItem.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALNOFEN.Parameters;
using Algorithm.RandomSequenceConstraint;

namespace Algorithm.ItemSelector
{
    /// <summary>
    /// This implementation makes use of `ConstrainedElementTypeSequenceGenerator` to support ways in which you can
    /// specify unique items counts (see implementations of `IRandomWithoutReplacementUniqueItems`) and
    /// specify how you would like the randomness to be constrained (see implementations of `IRandomSequenceConstraint`)
    /// </summary>
    [PropertyGroupTitle("Random Without Replacement", "")]
    public class RandomWithoutReplacementItemSelector : ItemSelectorBase
    {
        /// <summary>
        /// Per-item counts captured at Initialize; e.g. [2,1,3] means item 0 twice, item 1 once and
        /// item 2 three times, so naturalCount is 6.
        /// </summary>
        private List<int> uniqueItemCounts;
        private int naturalCount;
        private Queue<int> currentSequence;
        
        [AppendSelection(
            typeof(RandomWithoutReplacementUniqueItemsByCount),
            typeof(RandomWithoutReplacementUniqueItemsByAmount),
            typeof(RandomWithoutReplacementUniqueItemsByCustomAmount))]
        public IRandomWithoutReplacementUniqueItems UniqueItems { get; set; }
        
        [PropertyGroupList("Constraints", true)]
        [AppendAddition(typeof(MaxConsecutiveConstraint))]
        public List<IRandomSequenceConstraint> Constraints { get; set; }

        public override int NaturalCount => naturalCount;

        public override void Initialize()
        {
            uniqueItemCounts = UniqueItems.UniqueItemCounts;
            naturalCount = uniqueItemCounts.Sum();

            // Totals above 1000 are rejected up front, before any sequence is generated.
            if (naturalCount > 1000)
            {
                throw new InvalidOperationException(
                    $"Total item count is too large ({naturalCount} > 1000). Consider using \"Random With Replacement\" instead.");
            }
        }

        public override int GetNextItem()
        {
            // A fresh generator is built for each refill, so consecutive decks are ordered
            // independently; its constraints check each candidate against the sequence being
            // built.
            if (currentSequence == null || currentSequence.Count == 0)
            {
                ConstrainedElementTypeSequenceGenerator elementTypeSequenceGenerator =
                    new ConstrainedElementTypeSequenceGenerator(uniqueItemCounts.ToArray(), Constraints);
                
                currentSequence = new Queue<int>(elementTypeSequenceGenerator.GenerateFullList());

                if (currentSequence == null)
                {
                    throw new InvalidOperationException(
                        "Failed to generate a valid sequence. Check that your constraints are possible.");
                }
            }
            
            return currentSequence.Dequeue();
        }
    }
}
