using System.Collections.Generic;
using System.Linq;
using RALNOFEN.Extensions;
using RALNOFEN.Parameters;

namespace Algorithm.IndexSelector
{
    /// <summary>
    /// An index generator that returns each index in random order
    /// </summary>
    [PropertyChoiceTitle("Random Order", "")]
    public class RandomOrderIndexSelector : IndexSelectorBase
    {
        /// <summary>
        /// A list to store precalculated, random ordered, and properly repeated indices
        /// </summary>
        private List<int> indices;
        /// <summary>
        /// GetIndices is the method that is used to retrieve the precalculated indices from the IndexSelectors.
        /// It returns a List of int.
        /// </summary>
        /// <returns> A List of int. </returns>
        protected override List<int> GetIndices()
        {
            return indices;
        }
        /// <summary>
        /// Sets the sequence of precalculated indices into a random order.
        /// </summary>
        /// <param name="numItems">The number of items that the index selector will be dealing with.</param>
        public override void Initialize(int numItems)
        {
            indices = new List<int>(numItems * (NumRepeats+1));
            for (int i = 0; i <  NumRepeats+1; ++i)
            {
                // Each pass is shuffled on its own, so every index appears once per pass, e.g.
                // numItems 3 and NumRepeats 1 could give 2,0,1,1,2,0; the same index can still
                // appear twice in a row where two passes meet.
                indices.AddRange(Enumerable.Range(0, numItems).Shuffled());
            }
        }
    }
}
