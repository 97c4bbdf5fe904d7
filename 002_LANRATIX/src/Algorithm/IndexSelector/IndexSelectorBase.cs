using System.Collections;
using System.Collections.Generic;
using System.Linq;
using RALNOFEN.Parameters;

namespace Algorithm.IndexSelector
{
    /// <summary>
    /// This IndexSelectorBase abstract base class is used to create a common base for IndexSelectors.
    /// It inherits from CommonPropertyGroup, which allows it to be used in the RALNOFEN.Parameters system.
    /// It inherits from IEnumerable so that any IndexSelector can be iterated over.
    /// </summary>
    public abstract class IndexSelectorBase : CommonPropertyGroup, IIndexSelector, IEnumerable<int>
    {
        /// <summary>
        /// Number of repeats influences how many elements the selector returns:
        /// each index is returned NumRepeats + 1 times
        /// </summary>
        [DisplayInputField("NumRepeats")]
        public int NumRepeats { get; set; }
        /// <summary>
        /// All IndexSelectors must implement a method to initialize with size, which involves any
        /// precalculation of indices, for example in InOrderIndexSelector. This method should set
        /// the precalculated indices in an internal list that is returned by GetIndices.
        /// </summary>
        /// <param name="numItems">The number of items that the index selector will be dealing with</param>
        public abstract void Initialize(int numItems);
        /// <summary>
        /// GetIndices is the method that is used to retrieve the precalculated indices from the
        /// IndexSelectors. It returns a List of int.
        /// </summary>
        /// <returns> A List of int. </returns>
        protected abstract List<int> GetIndices();
        /// <summary>
        /// IEnumerator enables iteration over the sequence of precalculated indices.
        /// We must explicitly specify that this IEnumerator deals with non-nullable integers
        /// so that the compiler knows, rather than assuming that it may be null.
        /// </summary>
        /// <returns> An IEnumerator of type int. </returns>
        public IEnumerator<int> GetEnumerator()
        {
            // Enumerates the subclass's list directly, so calling this before Initialize fails on
            // a null list. Initialize builds a new list rather than editing the old one, so an
            // enumerator already taken keeps walking the earlier sequence.
            return GetIndices().GetEnumerator();
        }

        /// <summary>
        /// The non-generic form forwards to the generic one so both walk the same sequence.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
