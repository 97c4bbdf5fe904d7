/*
 * Turns complex carrier tones into an IBGCStream, with one overload for a sequence of components
 * and one for a single component.
 */
using RALNOFEN.Audio;
using RALNOFEN.Parameters;
using Stimuli.Synthesized;
using System.Collections.Generic;

namespace Stimuli.Synthesized
{
    [PropertyGroupTitle("Compositional Technique", "")]
    [PropertyGroupInfo("How the sine components are combined to generate the signal.")]
    public interface ICompositionalTechnique : IPropertyGroup
    {
        IBGCStream GetStream(IEnumerable<ComplexCarrierTone> components);

        IBGCStream GetStream(ComplexCarrierTone component);
    }
}
