/*
 * Property group that yields one selected number or the full list of selected numbers.
 */
using RALNOFEN.Parameters;
using System.Collections.Generic;

namespace Stimuli.SpatialRelease
{
    [PropertyGroupTitle("Number Selection", "")]
    public interface INumberSelection : IPropertyGroup
    {
        SelectionNumber GetSelectionNumber();

        List<SelectionNumber> GetSelectionNumbers();
    }
}
