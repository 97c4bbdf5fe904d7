/*
 * Audio transform that amplitude-modulates a stream by pairing two chosen strategies. One is a
 * modulator drawn from three selectable types, and the other is a modulator feature, chosen from
 * two, that applies that modulator to the stream.
 */
using RALNOFEN.Audio;
using RALNOFEN.Mathematics;
using RALNOFEN.Parameters;
using RALNOFEN.Parameters.Exceptions;
using Stimuli.Transforms.AmplitudeModulation;

namespace Stimuli.Transforms
{
    /// <summary>
    /// Applies Amplitude Modulation to the underlying stimulus.  Features multiple modulator types.
    /// </summary>
    [PropertyChoiceTitle("Amplitude Modulation"),
     PropertyChoiceInfo("Applies amplitude modulation to the underlying signal.")]
    public class AmplitudeModulationTransform : TransformBase
    {
        [AppendSelection(typeof(NegativeCosineModulator),
                         typeof(SineModulator),
                         typeof(SineModulatedEnvelopeModulator))]
        public IAmplitudeModulator AmplitudeModulator { get; set; }

        [AppendSelection(typeof(StandardModulator),
                         typeof(InterauralInversionModulator))]
        public IModulatorFeature ModulatorFeature { get; set; }


        /// <summary>
        /// Delegates entirely to ModulatorFeature, passing AmplitudeModulator in; both must be set
        /// before the transform runs.
        /// </summary>
        protected override IBGCStream ApplyTransform(IBGCStream inputStream)
        {
            return ModulatorFeature.ApplyModulator(inputStream, AmplitudeModulator);
        }
    }
}
