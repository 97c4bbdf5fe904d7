/*
 * Hands out item indices from UniqueItemsCount-1 down to 0 in a repeating cycle, with Initialize
 * placing the start at the top.
 */
using RALNOFEN.Parameters;
using UnityEngine;

namespace Algorithm.ItemSelector
{
    [PropertyChoiceTitle("Reverse Order", "")]
    [IntFieldDisplay("UniqueItemsCount", "Unique Items Count", 10, 1)]
    public class ReverseOrderItemSelector : ItemSelectorBase
    {
        private int currentIndex;

        [DisplayInputField("UniqueItemsCount")]
        public int UniqueItemsCount { get; set; }

        public override void Initialize()
        {
            currentIndex = UniqueItemsCount - 1;
        }

        public override int NaturalCount => UniqueItemsCount;

        public override int GetNextItem()
        {
            // Wraps back to the top after 0: with 3 items, calls return 2, 1, 0, 2.
            if (currentIndex < 0)
            {
                currentIndex = UniqueItemsCount - 1;
            }
            
            return currentIndex--;
        }
    }
}
