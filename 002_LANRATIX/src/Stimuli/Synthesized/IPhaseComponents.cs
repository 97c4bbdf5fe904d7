/*
 * Takes component frequencies and returns starting phases for them, both as IEnumerable<double>
 * sequences.
 */
using RALNOFEN.Parameters;
using Stimuli.Synthesized;
using System.Collections.Generic;

namespace Stimuli.Synthesized
{
    [PropertyGroupTitle("Component Phases", "")]
    [PropertyGroupInfo("Specifies how starting phase is generated for components.")]
    public interface IPhaseComponents : IPropertyGroup
    {
        IEnumerable<double> GetPhases(IEnumerable<double> frequencies);
    }
}
