/*
 * Defines the configurable ambient-noise follow-up stage and the frequency bands it monitors. The
 * stage carries a recording duration, two messages, a PSD-logging flag and a list of bands, each
 * either centre-plus-bandwidth or a min/max range, both reduced to FrequencyMin and FrequencyMax.
 * Given a power spectral density array and sampling rate, GetPower maps those edges to an index
 * range and reduces the bins to a maximum or mean. That result can be stored with SetPowerOutput
 * and judged by the band's warning behavior, which either never warns or compares against a
 * threshold.
 */
using RALNOFEN.Parameters;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Stimuli
{
    [PropertyChoiceTitle("Ambient Noise Follow-up Measurement", "AmbientNoiseFollowup")]
    [PropertyChoiceInfo("Assess the level of ambient noise")]
    [StringFieldDisplay("StageLabel", label: "Stage Label", defaultValue: "Ambient Noise Follow-up Measurement")]
    [DoubleFieldDisplay("Duration", label: "Recording Duration", defaultValue: 3, min: 0, max: 60, suffix: "s")]
    [BoolDisplay("LogPSD", "Log Full Power Spectral Density", defaultValue: true)]
    [MultiLineStringFieldDisplay("PreRecordingMessage", label: "Pre-Recording Message", defaultValue:
"We need to test for excessive noise in the room.\n" +
"Please remain still and quiet while we test the location.\n" +
"\nPlease tap the button below to begin testing.")]
    [MultiLineStringFieldDisplay("RecordingMessage", label: "Recording Message", defaultValue:
"Please remain still and quiet while we test for excessive noise in the room.")]
    public class AmbientNoiseFollowupStageInfo : GeneralBatteryStageInfo
    {
        /// <summary>
        /// Bound to the "Duration" display key declared on the class, which defaults to 3 and is
        /// limited to 0–60 seconds.
        /// </summary>
        [DisplayInputField("Duration")]
        public double Duration { get; set; }

        [DisplayInputFieldKey("Duration")]
        public string DurationKey { get; set; }

        [DisplayInputField("PreRecordingMessage")]
        public string PreRecordingMessage { get; set; }

        [DisplayInputField("RecordingMessage")]
        public string RecordingMessage { get; set; }

        [DisplayInputField("LogPSD")]
        public bool LogPSD { get; set; }

        /// <summary>
        /// Removable list whose add menu offers only the bandwidth and range band types.
        /// </summary>
        [PropertyGroupList("Bands", removable: true)]
        [AppendAddition(typeof(BandwidthMonitorBand), typeof(RangeMonitorBand))]
        public List<BaseMonitorBand> MonitorBands { get; set; }

        public override string DisplayStageTypeText => "AmbientNoise";
        public override string DisplayText => StageLabel;
        public override string DisplayName => StageLabel;
    }

    /// <summary>
    /// A group of frequency ranges to compare against warning behaviors
    /// </summary>
    [EnumDropdownDisplay("PowerCalculation", label: "Power Calculation", defaultValue: (int)PowerCalcuation.MaximumPower, choiceListGenerator: nameof(GetPowerCalculationChoiceList))]
    [StringFieldDisplay("PowerOutput", "Power (Output)", "")]
    public abstract class BaseMonitorBand : CommonPropertyGroup
    {
        /// <summary>
        /// These are the band edges in Hz that GetPower converts to PSD indices. Subclasses derive
        /// them, so they are read-only here.
        /// </summary>
        public abstract double FrequencyMin { get; }
        public abstract double FrequencyMax { get; }


        /// <summary>
        /// Chooses the reduction in GetPower: MaximumPower takes the largest finite bin, and any
        /// other value takes the mean.
        /// </summary>
        [DisplayInputField("PowerCalculation")]
        public PowerCalcuation PowerCalcuation { get; set; }

        /// <summary>
        /// The band behaviors that define if this band is a warning, how much of a warning and/or scoring
        /// </summary>
        [AppendSelection(typeof(MonitorBandWarningBehaviorNone), typeof(MonitorBandWarningBehaviorThreshold))]
        public IMonitorBandWarningBehavior WarningBehavior { get; set; }

        /// <summary>
        /// Filled by SetPowerOutput; nothing else in this class writes it.
        /// </summary>
        [OutputField("PowerOutput")]
        public double PowerOutput { get; set; }

        [DisplayOutputFieldKey("PowerOutput")]
        public string PowerOutputKey { get; set; }



        /// <summary>
        /// Each edge frequency is mapped to a fractional index by
        /// FrequencyDomain.GetComplexFrequencySample, with psd.Length * 2 as the length. Flooring
        /// the low edge and ceiling the high edge widens the range to whole bins that cover the
        /// band.
        /// </summary>
        public double GetPower(double[] psd, double samplingRate)
        {
            int minFrequencyIndex = (int)System.Math.Floor(RALNOFEN.Audio.FrequencyDomain.GetComplexFrequencySample(psd.Length * 2, FrequencyMin, samplingRate));
            int maxFrequencyIndex = (int)System.Math.Ceiling(RALNOFEN.Audio.FrequencyDomain.GetComplexFrequencySample(psd.Length * 2, FrequencyMax, samplingRate));
            // Indices 0 and 1 are never read, whatever FrequencyMin is.
            minFrequencyIndex = System.Math.Max(2, minFrequencyIndex);
            
            // A zero-width or inverted band, for example bandwidth 0 or a range with min above
            // max, still scans one bin at the low index.
            if (minFrequencyIndex >= maxFrequencyIndex)
            {
                maxFrequencyIndex = minFrequencyIndex + 1;
            }
            // Clamps the exclusive end to the array length so a band above the top frequency
            // cannot index past psd. If the low index is also past the end, the loop runs zero
            // times.
            maxFrequencyIndex = System.Math.Min(maxFrequencyIndex, psd.Length);

            double averagePower = 0;
            int points = 0;
            // Starting at double.MinValue lets any finite bin, including a negative one, become
            // the maximum.
            double maximumPower = double.MinValue;

            for (int i = minFrequencyIndex; i < maxFrequencyIndex; i++)
            {
                // Non-finite bins are left out of both the sum and the count, so they affect
                // neither result.
                if (double.IsNaN(psd[i])||double.IsInfinity(psd[i]))
                    continue;
                averagePower += psd[i];
                points++;
                if (psd[i] > maximumPower)
                    maximumPower = psd[i];
            }

            double ret;
            // Worked case: if bins 10 to 20 hold 11 finite values, MaximumPower returns the
            // largest and otherwise the sum is divided by 11. When no finite bin is scanned,
            // points is 0, so the mean is 0/0 = NaN and the maximum stays double.MinValue.
            if (PowerCalcuation == PowerCalcuation.MaximumPower)
                ret = maximumPower;
            else
                ret = averagePower / points;

            return ret;

        }

        /// <summary>
        /// Delegates to the selected behavior. WarningBehavior must be set before calling, or this
        /// throws NullReferenceException.
        /// </summary>
        public bool IsWarning(double power)
        {
            return WarningBehavior.IsWarning(power);
        }

        public void SetPowerOutput(double power)
        {
            PowerOutput = power;
        }

        /// <summary>
        /// Named in the PowerCalculation dropdown attribute. Each entry's value is the enum's
        /// integer, so a selection maps back to PowerCalcuation.
        /// </summary>
        public static List<ValueNamePair> GetPowerCalculationChoiceList()
        {
            return new List<ValueNamePair>()
            {
                new ValueNamePair((int)PowerCalcuation.MaximumPower, "Maximum Power"),
                new ValueNamePair((int)PowerCalcuation.AveragePower, "Average Power")
            };
        }
    }

    /// <summary>
    /// A group of frequency ranges to compare against warning behaviors, and collect center frequency and bandwidth
    /// </summary>
    [PropertyGroupTitle("Bandwidth Element", "")]
    [PropertyChoiceTitle("Bandwidth", "")]
    [DoubleFieldDisplay("Frequency", label: "Center Frequency", defaultValue: 2000, min: 1, max: 100000, suffix: "Hz")]
    [DoubleFieldDisplay("Bandwidth", "Bandwidth", 1, 0, 100000, "octaves")]
    public class BandwidthMonitorBand : BaseMonitorBand
    {
        [PropertyGroupItemTitle("ItemTitle")]
        public string BandName { get; set; }

        [DisplayInputField("Frequency")]
        public double Frequency { get; set; }

        [DisplayInputFieldKey("Frequency")]
        public string FrequencyKey { get; set; }

        [DisplayInputField("Bandwidth")]
        public double Bandwidth { get; set; }

        [DisplayInputFieldKey("Bandwidth")]
        public string BandwidthKey { get; set; }

        /// <summary>
        /// Edges are the centre times 2^(±Bandwidth/2). For example, 2000 Hz with 1 octave gives
        /// about 1414.2 to 2828.4 Hz, and max/min is always 2^Bandwidth. Bandwidth 0 puts both
        /// edges on the centre.
        /// </summary>
        public override double FrequencyMin => Frequency * System.Math.Pow(2, -Bandwidth / 2);
        public override double FrequencyMax => Frequency * System.Math.Pow(2, Bandwidth / 2);
    }
        /// <summary>
    /// A group of frequency ranges to compare against warning behaviors
    /// </summary>
    [PropertyGroupTitle("Range Element", "")]
    [PropertyChoiceTitle("Range", "")]
    [DoubleFieldDisplay("FrequencyMinInput", label: "Min Frequency", defaultValue: 1000, min: 1, max: 100000, suffix: "Hz")]
    [DoubleFieldDisplay("FrequencyMaxInput", label: "Max Frequency", defaultValue: 4000, min: 1, max: 100000, suffix: "Hz")]
    public class RangeMonitorBand : BaseMonitorBand
    {
        [PropertyGroupItemTitle("ItemTitle")]
        public string BandName { get; set; }

        [DisplayInputField("FrequencyMinInput")]
        public double FrequencyMinInput { get; set; }

        [DisplayInputFieldKey("FrequencyMinInput")]
        public string FrequencyMinInputKey { get; set; }

        [DisplayInputField("FrequencyMaxInput")]
        public double FrequencyMaxInput { get; set; }

        [DisplayInputFieldKey("FrequencyMaxInput")]
        public string FrequencyMaxInputKey { get; set; }

        /// <summary>
        /// The inputs pass straight through, so ordering is not enforced here. An inverted range
        /// falls into GetPower's one-bin case.
        /// </summary>
        public override double FrequencyMin => FrequencyMinInput;
        public override double FrequencyMax => FrequencyMaxInput;

    }

    /// <summary>
    /// A band behavior that shows no warning
    /// </summary>
    [PropertyChoiceTitle("No Warning")]
    [BoolDisplay("DisplayMeasuredValues", "Display Measured Values")]
    public class MonitorBandWarningBehaviorNone : CommonPropertyGroup, IMonitorBandWarningBehavior
    {
        [DisplayInputField("DisplayMeasuredValues")]
        public bool DisplayMeasuredValues { get; set; }

        [DisplayInputFieldKey("DisplayMeasuredValues")]
        public string DisplayMeasuredValuesKey { get; set; }

        /// <summary>
        /// Never warns, whatever the power.
        /// </summary>
        public bool IsWarning(double power)
        {
            return false;
        }

        /// <summary>
        /// The score is always 0 for this behavior.
        /// </summary>
        public double GetScore(double power)
        {
            return 0;
        }

        public bool ShouldDisplayMeasuredValues()
        {
            return DisplayMeasuredValues;
        }
    }

    /// <summary>
    /// A band behavior that shows a warning depending on a set level
    /// </summary>
    [PropertyChoiceTitle("Warning Threshold")]
    [DoubleFieldDisplay("WarningThreshold", "Warning Threshold", defaultValue: 80, min: 0, max: 100, suffix: "dB")]
    [BoolDisplay("DisplayMeasuredValues", "Display Measured Values")]
    public class MonitorBandWarningBehaviorThreshold : CommonPropertyGroup, IMonitorBandWarningBehavior
    {
        [DisplayInputField("WarningThreshold")]
        public double WarningThreshold { get; set; }

        [DisplayInputFieldKey("WarningThreshold")]
        public string WarningThresholdKey { get; set; }

        [DisplayInputField("DisplayMeasuredValues")]
        public bool DisplayMeasuredValues { get; set; }

        [DisplayInputFieldKey("DisplayMeasuredValues")]
        public string DisplayMeasuredValuesKey { get; set; }

        /// <summary>
        /// The comparison is strictly greater, so power equal to WarningThreshold (default 80) is
        /// not a warning.
        /// </summary>
        public bool IsWarning(double power)
        {
            return power > WarningThreshold;
        }

        /// <summary>
        /// Signed margin over the threshold: with threshold 80, power 83.5 scores 3.5 and power 75
        /// scores -5.
        /// </summary>
        public double GetScore(double power)
        {
            return power - WarningThreshold;
        }

        public bool ShouldDisplayMeasuredValues()
        {
            return DisplayMeasuredValues;
        }
    }
}
