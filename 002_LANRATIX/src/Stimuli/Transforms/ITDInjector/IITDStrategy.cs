using RALNOFEN.Audio;
using RALNOFEN.Parameters;

namespace Stimuli.Transforms.ITDInjector
{
    /// <summary>
    /// A mono or non-interlaced stream does not fit this contract; leadingChannel names the ear
    /// that receives the signal first.
    /// </summary>
    [PropertyGroupTitle("ITD Strategy", "")]
    [PropertyGroupInfo("Different methods of applying an effective Interaural Time Difference.")]
    public interface IITDStrategy : IPropertyGroup
    {
        /// <summary>
        /// Applies an effective ITD.  Channels is expected to be interlaced type per RALNOFEN.Unity standards.
        /// </summary>
        /// <param name="stream">Two channel stream in interlaced format.</param>
        /// <param name="leadingChannel">The leading ear.</param>
        IBGCStream ApplyITD(IBGCStream stream, AudioChannel leadingChannel);
    }
}
