using RALNOFEN.Parameters;
using UnityEngine;
using Algorithm.RandomSequenceConstraint;

namespace Algorithm.ItemSelector
{
    /// <summary>
    /// Abstract base class for common properties shared between item selector implementations
    /// </summary>
    public abstract class ItemSelectorBase : CommonPropertyGroup, IItemSelector
    {
        public abstract int NaturalCount { get; }

        public abstract int GetNextItem();
        /// <summary>
        /// Does nothing by default, so selectors without per-run setup need not override it.
        /// </summary>
        public virtual void Initialize() {}
    }
}
