/*
 * An item source set up as a property group that hands out item numbers one call at a time.
 */
using RALNOFEN.Parameters;

namespace Algorithm.ItemSelector
{
    [PropertyGroupTitle("Item Selector", "")]
    public interface IItemSelector : IPropertyGroup
    {
        int NaturalCount { get; }

        int GetNextItem();
        void Initialize();
    }
}
