/*
 * Audio transform that injects an interaural time difference. It hands the stream and a chosen
 * leading ear to one of three selectable ITD strategies.
 */
using RALNOFEN.Audio;
using RALNOFEN.Parameters;
using Stimuli.Transforms.ITDInjector;

namespace Stimuli.Transforms
{
    /// <summary>
    /// Applies an Interaural Time Difference to the underlying stimulus.
    /// </summary>
    [PropertyChoiceTitle("ITD Injector"),
     PropertyChoiceInfo("Applies an Interaural Time Difference to the underlying stimulus.")]
    public class ITDInjectorTransform : TransformBase
    {
        [AppendSelection(typeof(SampleShiftITDStrategy),
                         typeof(TimeDelayITDStrategy),
                         typeof(PhaseReencoderITDStrategy))]
        public IITDStrategy ITDStrategy { get; set; }

        [AppendSelection(typeof(LeftLeadingEar),
                        typeof(RightLeadingEar),
                        typeof(RandomLeadingEar))]
        public ILeadingEar LeadingEar { get; set; }


        /// <summary>
        /// Channel() is called on every application rather than stored, and its result tells the
        /// strategy which channel leads; both selections must be set first.
        /// </summary>
        protected override IBGCStream ApplyTransform(IBGCStream inputStream)
        {
            return ITDStrategy.ApplyITD(inputStream, LeadingEar.Channel());
        }
    }
}
