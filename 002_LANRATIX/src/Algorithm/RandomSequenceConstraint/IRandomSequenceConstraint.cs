using System.Collections.Generic;
using RALNOFEN.Parameters;

namespace Algorithm.RandomSequenceConstraint
{
    [PropertyGroupTitle("Constraint", "")]
    public interface IRandomSequenceConstraint : IPropertyGroup
    {
        /// <summary>
        /// How many of the most recent items IsAllowed needs to see.
        /// </summary>
        int HistoryDepth { get; }

        void Initialize();
        /// <summary>
        /// Whether candidate may be the next item, given the items in recentItems.
        /// </summary>
        bool IsAllowed(int candidate, List<int> recentItems);
    }
}
