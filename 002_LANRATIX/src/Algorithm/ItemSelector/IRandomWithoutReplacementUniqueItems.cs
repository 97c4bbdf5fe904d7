using System.Collections.Generic;
using RALNOFEN.Parameters;

namespace Algorithm.ItemSelector
{
    [PropertyGroupTitle("Unique Items", "")]
    public interface IRandomWithoutReplacementUniqueItems : IPropertyGroup
    {
        /// <summary>
        /// How many times each unique item occurs in one full sequence.
        /// </summary>
        List<int> UniqueItemCounts { get; }
    }
}
