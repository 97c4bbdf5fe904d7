/*
 * Property group returning whether the ITD injector cuts or extends the stimulus end.
 */
using RALNOFEN.Parameters;

namespace Stimuli.Transforms.ITDInjector
{
    [PropertyGroupTitle("Closing Behavior", "")]
    [PropertyGroupInfo("How the ITD Injector handles the ending of the adjusted stimulus.")]
    public interface IITDClosingBehavior : IPropertyGroup
    {
        EnvelopeOffsetBehavior GetBehavior();
    }
}
