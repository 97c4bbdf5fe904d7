/*
 * Produces item indices that bounce between 0 and UniqueItemsCount-1, with currentIndex and
 * goingUp carrying the position between GetNextItem calls. NaturalCount gives the length of one
 * full bounce, so it matches the period of the sequence.
 */
using RALNOFEN.Parameters;
using UnityEngine;

namespace Algorithm.ItemSelector
{
    [PropertyChoiceTitle("Ping Pong", "")]
    [IntFieldDisplay("UniqueItemsCount", "Unique Items Count", 10, 1)]
    [BoolDisplay("RepeatEndpoints", "Repeat Endpoints", true)]
    public class PingPongItemSelector : ItemSelectorBase
    {
        private int currentIndex;
        private bool goingUp = true;
        [DisplayInputField("UniqueItemsCount")]
        public int UniqueItemsCount { get; set; }
        
        /// <summary>
        /// If endpoints are repeated, then the count is increased by two (one for each endpoints)
        /// </summary>
        [DisplayInputField("RepeatEndpoints")]
        public bool RepeatEndpoints { get; set; }
        
        public override int NaturalCount
        {
            get
            {
                if (UniqueItemsCount == 1)
                {
                    return 1;
                }

                // With 3 items and no repeats the cycle is 0,1,2,1 with period 4; repeating
                // endpoints gives 0,1,2,2,1,0 with period 6.
                int count = (2 * UniqueItemsCount) - 2;

                return RepeatEndpoints ? count + 2 : count;
            }
        }

        public override int GetNextItem()
        {
            // A single item always yields 0 and never moves the index.
            if (UniqueItemsCount == 1)
            {
                return 0;
            }

            if (goingUp)
            {
                if (currentIndex < UniqueItemsCount - 1)
                {
                    return currentIndex++;
                }

                // With repeats, the top index is returned here and again on the next downward
                // call, because currentIndex is left in place.
                if (RepeatEndpoints && currentIndex == UniqueItemsCount - 1)
                {
                    goingUp = false;
                    return currentIndex;
                }
                
                // Without repeats the top is returned once, and the index steps down in the same
                // call.
                goingUp = false;
                return currentIndex--;
            }

            if (currentIndex > 0)
            {
                return currentIndex--;
            }

            if (RepeatEndpoints && currentIndex == 0)
            {
                goingUp = true;
                return currentIndex;
            }
            
            goingUp = true;
            return currentIndex++;
        }
    }
}
