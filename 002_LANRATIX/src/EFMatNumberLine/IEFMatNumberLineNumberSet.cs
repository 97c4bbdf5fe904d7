using System.Collections.Generic;

namespace EFMatNumberLine
{
    // The numbers a block places on the line (whole numbers or fractions as text) and the range of the line
    public interface IEFMatNumberLineNumberSet
    {
        int MinNumberlineValue { get; }
        int MaxNumberlineValue { get; }
        List<string> StimulusSet { get; }
    }
}
