/*
 * Applies an ITD by phase reencoding, shifting the stream by timeShift with leadingChannel as the
 * leading ear.
 */
using RALNOFEN.Audio;
using RALNOFEN.Parameters;

namespace Stimuli.Transforms.ITDInjector
{
    [PropertyGroupTitle("Reencoder Strategy", "")]
    [PropertyGroupInfo("Different methods of accomplishing the Phase Reencoding.")]
    public interface IPhaseReencoderStrategy : IPropertyGroup
    {
        IBGCStream ApplyITD(IBGCStream stream, double timeShift, AudioChannel leadingChannel);
    }
}
