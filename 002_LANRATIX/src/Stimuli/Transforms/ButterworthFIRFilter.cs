/*
 * Audio transform that band-passes a stream by convolving it with FIR coefficients from
 * FIRButterworth. The coefficients are computed from the editable order and cut-off frequencies
 * and from the stream's own sampling rate.
 */
using RALNOFEN.Audio;
using RALNOFEN.Mathematics.FIRFilters;
using RALNOFEN.Parameters;

namespace Stimuli.Transforms
{
    /// <summary>
    /// Applies a Butterworth FIR bandpass filter to the underlying stimulus.  Filter defined by filter order, a lower cut off, and an upper cut off.
    /// </summary>
    [PropertyChoiceTitle("Butterworth FIR Bandpass"), PropertyChoiceInfo("Applies an FIR butterworth bandpass filter to the signal."),
     IntFieldDisplay("FilterOrder", "Filter Order", 510, 2, 1000000),
     DoubleFieldDisplay("LowerCutOff", "Lower Cut-Off", 1681.793, 0.01, 100000.0, "Hz"),
     DoubleFieldDisplay("UpperCutOff", "Upper Cut-Off", 2378.414, 0.01, 100000.0, "Hz")
    ]
    public class ButterworthFIRFilter : TransformBase
    {
        [DisplayInputField("FilterOrder")]
        public int FilterOrder { get; set; }

        [DisplayInputField("LowerCutOff")]
        public double LowerCutOff { get; set; }

        [DisplayInputField("UpperCutOff")]
        public double UpperCutOff { get; set; }

        /// <summary>
        /// Companion keys for the three numeric fields, each bound through DisplayInputFieldKey.
        /// </summary>
        [DisplayInputFieldKey("FilterOrder")]
        public string FilterOrderKey { get; set; }

        [DisplayInputFieldKey("LowerCutOff")]
        public string LowerCutOffKey { get; set; }

        [DisplayInputFieldKey("UpperCutOff")]
        public string UpperCutOffKey { get; set; }


        /// <summary>
        /// Coefficients are rebuilt on every application, so a 44100 Hz stream and a 48000 Hz
        /// stream each pass their own rate to BandpassCoefficients. The attribute bounds the order
        /// to 2 through 1000000.
        /// </summary>
        protected override IBGCStream ApplyTransform(IBGCStream inputStream)
        {
            return inputStream.Convolve(FIRButterworth.BandpassCoefficients(FilterOrder, LowerCutOff, UpperCutOff, inputStream.SamplingRate));
        }
    }
}
