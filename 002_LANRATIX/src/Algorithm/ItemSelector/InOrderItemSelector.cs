/*
 * Hands out item indices 0 to UniqueItemsCount-1 in a repeating ascending cycle, and reports
 * UniqueItemsCount as one full cycle.
 */
using RALNOFEN.Parameters;
using UnityEngine;

namespace Algorithm.ItemSelector
{
    [PropertyChoiceTitle("In Order", "")]
    [IntFieldDisplay("UniqueItemsCount", "Unique Items Count", 10, 1)]
    public class InOrderItemSelector : ItemSelectorBase
    {
        private int currentIndex;
        [DisplayInputField("UniqueItemsCount")]
        public int UniqueItemsCount { get; set; }
        
        public override int NaturalCount => UniqueItemsCount;
        
        public override int GetNextItem()
        {
            int item = currentIndex;
            // Wraps to 0 after the last index: with 3 items, calls return 0, 1, 2, 0, 1.
            currentIndex = (currentIndex + 1) % UniqueItemsCount;
            return item;
        }
    }
}
