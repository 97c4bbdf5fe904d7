using System.Collections.Generic;
using System.Linq;
using RALNOFEN.Parameters;

namespace Algorithm.IndexSelector
{
    /// <summary>
    /// An index generator that returns each index in descending order
    /// </summary>
    [PropertyChoiceTitle("Reverse Order", "")]
    public class ReverseOrderIndexSelector : IndexSelectorBase
    {
        /// <summary>
        /// A list to store precalculated, reverse ordered, and properly repeated indices
        /// </summary>
        private List<int> reverseOrderedIndices;
        /// <summary>
        /// GetIndices is the method that is used to retrieve the precalculated indices from the IndexSelectors.
        /// It returns a List of int.
        /// </summary>
        /// <returns> A List of int. </returns>
        protected override List<int> GetIndices()
        {
            return reverseOrderedIndices;
        }
        /// <summary>
        /// Sets the sequence of precalculated indices in descending order.
        /// </summary>
        /// <param name="numItems">The number of items that the index selector will be dealing with.</param>
        public override void Initialize(int numItems)
        {
            reverseOrderedIndices = new List<int>(numItems * (NumRepeats+1));
            for (int i = 0; i <  NumRepeats+1; ++i)
            {
                // Each pass counts down from numItems - 1 to 0, e.g. numItems 3 and NumRepeats 1
                // give 2,1,0,2,1,0. A NumRepeats below -1 makes the capacity negative, and the
                // List constructor throws.
                reverseOrderedIndices.AddRange(Enumerable.Range(0, numItems).Reverse());
            }
        }
    }
}
