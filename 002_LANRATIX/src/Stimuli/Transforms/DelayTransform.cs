/*
 * Audio transform that delays a stream through whichever of two delay strategies is selected,
 * shifting it by samples or by time.
 */
using RALNOFEN.Audio;
using RALNOFEN.Parameters;
using Stimuli.Transforms.Delay;

namespace Stimuli.Transforms
{
    /// <summary>
    /// Applies a delay to the underlying stimulus.
    /// </summary>
    [PropertyChoiceTitle("Delay"),
     PropertyChoiceInfo("Applies a delay underlying stimulus.")]
    public class DelayTransform : TransformBase
    {
        [AppendSelection(typeof(SampleShiftDelayStrategy),
                         typeof(TimeShiftDelayStrategy))]
        public IDelayStrategy IDelayStrategy { get; set; }

        /// <summary>
        /// Delegates wholly to the selected strategy, which must be set before the transform is
        /// applied.
        /// </summary>
        protected override IBGCStream ApplyTransform(IBGCStream inputStream)
        {
            return IDelayStrategy.ApplyDelay(inputStream);
        }
    }
}
