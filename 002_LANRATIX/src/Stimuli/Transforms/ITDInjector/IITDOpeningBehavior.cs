/*
 * Property group returning whether the ITD injector cuts or extends the stimulus onset.
 */
using RALNOFEN.Parameters;

namespace Stimuli.Transforms.ITDInjector
{
    [PropertyGroupTitle("Opening Behavior", "")]
    [PropertyGroupInfo("How the ITD Injector handles the onset of the adjusted stimulus.")]
    public interface IITDOpeningBehavior : IPropertyGroup
    {
        EnvelopeOffsetBehavior GetBehavior();
    }
}
