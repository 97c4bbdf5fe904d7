/*
 * Audio transform that runs a mono stream through a second-order biquad filter of the chosen type.
 * The critical frequency comes from a pluggable strategy, queried each time the transform is
 * applied. The quality factor and RMS behaviour come from editable fields. ApplyTransform checks
 * the channel count first, then picks one of four filter extension methods by FilterType.
 */
using RALNOFEN.Audio;
using RALNOFEN.Audio.Filters;
using RALNOFEN.Parameters;
using RALNOFEN.Parameters.Exceptions;
using Stimuli.Transforms.Filters;
using System;
using System.Collections.Generic;

namespace Stimuli.Transforms
{
    /// <summary>
    /// Applies a 2nd order BiQuad filter to the underlying stimulus.
    /// </summary>
    [PropertyChoiceTitle("BiQuad Filter", "Q Filter"), PropertyChoiceInfo("Apply a spectral filter to the underlying stimulus, characterized by the Quality Factor.  For Bandpass filters, Q is the Critical Frequency divided by the -3db bandwidth.  A Lowpass filter with a Q of 2^(-0.5), or ~0.7071, is a 2nd order Butterworth Filter.  Lower Q filters have a slower rolloff."),
     EnumDropdownDisplay("FilterType", "Filter Type", 0, "SimpleFilterTypeChoices"),
     DoubleFieldDisplay("QualityFactor", "Quality Factor", 0.70710678118, 0.0, 100000.0, "Hz"),
     EnumDropdownDisplay("RMSBehavior", "RMS Behavior", 0, "GetRMSBehaviorChoices")
    ]
    public class BiQuadFilterTransform : TransformBase
    {
        /// <summary>
        /// Default 0 in the attribute; the choices come from SimpleFilterTypeChoices, which the
        /// attribute names by string.
        /// </summary>
        [DisplayInputField("FilterType")]
        public SimpleFilterType FilterType { get; set; }

        /// <summary>
        /// One of three selectable strategies; GetCriticalFrequency is called anew in every filter
        /// call rather than stored.
        /// </summary>
        [AppendSelection(typeof(FixedCriticalFrequency),
                         typeof(RovingCriticalFrequency),
                         typeof(ControlledCriticalFrequency))]
        public ICriticalFrequency CriticalFrequency { get; set; }

        /// <summary>
        /// For a bandpass, Q is the critical frequency divided by the -3 dB bandwidth, so 1000 Hz
        /// with Q 2 gives a 500 Hz band. The default of about 0.7071 makes a lowpass a 2nd order
        /// Butterworth.
        /// </summary>
        [DisplayInputField("QualityFactor")]
        public double QualityFactor { get; set; }

        /// <summary>
        /// Companion key for the QualityFactor field, bound through DisplayInputFieldKey.
        /// </summary>
        [DisplayInputFieldKey("QualityFactor")]
        public string QualityFactorKey { get; set; }

        /// <summary>
        /// Passed unchanged to every filter call; its choices come from GetRMSBehaviorChoices,
        /// named in the attribute.
        /// </summary>
        [DisplayInputField("RMSBehavior")]
        public TransformRMSBehavior RMSBehavior { get; set; }

        protected override IBGCStream ApplyTransform(IBGCStream inputStream)
        {
            // Only single-channel input is accepted. A stereo stream with 2 channels throws, and
            // the exception carries this transform's group path so the failing element can be
            // located.
            if (inputStream.Channels != 1)
            {
                throw new ParameterizedCompositionException(String.Format("QFilters can only be applied to Mono streams.  Input stream has {0} channels", inputStream.Channels),
                    this.GetGroupPath());
            }

            switch (FilterType)
            {
                case SimpleFilterType.Bandpass:
                    return inputStream.BiQuadBandpassFilter(CriticalFrequency.GetCriticalFrequency(), QualityFactor, RMSBehavior);
                case SimpleFilterType.Highpass:
                    return inputStream.BiQuadHighpassFilter(CriticalFrequency.GetCriticalFrequency(), QualityFactor, RMSBehavior);
                case SimpleFilterType.Lowpass:
                    return inputStream.BiQuadLowpassFilter(CriticalFrequency.GetCriticalFrequency(), QualityFactor, RMSBehavior);
                case SimpleFilterType.Notch:
                    return inputStream.BiQuadNotchFilter(CriticalFrequency.GetCriticalFrequency(), QualityFactor, RMSBehavior);
                // Reached only if FilterType holds a value outside the four cases, for example an
                // integer cast that matches no member.
                default:
                    throw new Exception(string.Format("Unsupported FilterType: {0}", FilterType));
            }
        }

        /// <summary>
        /// Builds the dropdown from four SimpleFilterType members, each stored as its int value and
        /// labelled by ToDisplayName. These are the same four cases ApplyTransform handles.
        /// </summary>
        public static List<RALNOFEN.Parameters.ValueNamePair> SimpleFilterTypeChoices()
        {
            return new List<RALNOFEN.Parameters.ValueNamePair> {
                new RALNOFEN.Parameters.ValueNamePair((int)SimpleFilterType.Bandpass, SimpleFilterType.Bandpass.ToDisplayName()),
                new RALNOFEN.Parameters.ValueNamePair((int)SimpleFilterType.Highpass, SimpleFilterType.Highpass.ToDisplayName()),
                new RALNOFEN.Parameters.ValueNamePair((int)SimpleFilterType.Lowpass, SimpleFilterType.Lowpass.ToDisplayName()),
                new RALNOFEN.Parameters.ValueNamePair((int)SimpleFilterType.Notch, SimpleFilterType.Notch.ToDisplayName())
            };
        }
    }
}
