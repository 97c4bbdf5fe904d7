using System.Collections.Generic;
using RALNOFEN.Parameters;

namespace RALNOFEN.SequenceType
{
    [PropertyGroupTitle("Sequences", "")]
    public interface ISequencesType : IPropertyGroup
    {
        // Block sequences by length: Sequences[n] holds the sequences of n blocks (null where there are none).
        // Valid after Initialize.
        List<List<string>> Sequences { get; }

        void Initialize();
    }
}
