/*
 * Holds fixed reference calibration as three lookup tables keyed by integer centre frequency in
 * Hz, for oscillator, pure-tone and narrowband signals, plus one broadband setting that does not
 * depend on frequency. Callers pass a frequency to one of the Get…ForRefLevel accessors and get
 * back an AttenuatorSetting that pairs a reference sound pressure level with an attenuation. All
 * tables are static readonly and built when the type is initialised, so each lookup is a plain
 * dictionary read with no arithmetic.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Pod
{

    /// <summary>
    /// Calibration is stored as 1/3rd octave band center frequencies.
    /// We don't currently have a calibration for each 1/3rd octave band, so we will
    /// interpolate the attenuation for non-calibrated frequencies using a linear
    /// fit between nearest discrete calibrated band center frequencies in log-log space.
    /// 
    /// To avoid using a math engine (like scipy) for the 1/3rd to arbitrary octave interpolations,
    /// values were pre-computed in Python using scipy, then hard coded here, so in practice
    /// no 1/3rd octave interpolations are done at runtime.
    /// </summary>
    static class PodReferenceCalibration
    {

        /// <summary>
        /// This is a direct indexer lookup. Only the 19 keys in oscillatorDict (250 through 16000)
        /// succeed, and any other value, such as 300 or 2001, throws KeyNotFoundException instead
        /// of rounding to the nearest band.
        /// </summary>
        public static AttenuatorSetting GetOscillatorAttenuatorSettingForRefLevel(int frequency) => oscillatorDict[frequency];

        /// <summary>
        /// This has the same key set and failure behaviour as the oscillator lookup but reads
        /// pureToneDict, so at 1000 Hz it returns attenuation 62.0 against 56.0 for the oscillator.
        /// </summary>
        public static AttenuatorSetting GetPureToneAttenuatorSettingForRefLevel(int frequency) => pureToneDict[frequency];

        /// <summary>
        /// This reads narrowbandDict, which has the same 19 keys, and an unlisted frequency throws
        /// KeyNotFoundException.
        /// </summary>
        public static AttenuatorSetting GetNarrowbandAttenuatorSettingForRefLevel(int frequency) => narrowbandDict[frequency];

        /// <summary>
        /// It takes no frequency and returns the one shared broadband setting (reference level 70,
        /// attenuation 33.46) on every call.
        /// </summary>
        public static AttenuatorSetting GetBroadbandAttenuatorSettingForRefLevel() => broadbandValue;

        /// <summary>
        /// Equals 1/√2 to double precision, the same number as the RMS of a sine with peak
        /// amplitude 1.
        /// </summary>
        public const double BaselineRMS = 0.7071067811865476;

        /// <summary>
        /// This is the immutable pair returned by every accessor. As a readonly struct with
        /// readonly fields, a caller's copy cannot alter the table entries.
        /// </summary>
        public readonly struct AttenuatorSetting
        {

            /// <summary>
            /// Reference sound pressure level; every entry in these tables uses 70.
            /// </summary>
            public readonly double refLevelSPL;
            /// <summary>
            /// Attenuation paired with the reference level; table values range from 32.4
            /// (narrowband, 16000 Hz) to 67.6 (pure tone, 250 Hz).
            /// </summary>
            public readonly double attenuation;

            public AttenuatorSetting(double refLevelSPL, double attenuation)
            {
                this.refLevelSPL = refLevelSPL;
                this.attenuation = attenuation;
            }
        }

        #region Dictionaries

        /// <summary>
        /// Contains the 1/3rd octave frequency as key,
        /// value is the reference Sound Pressure Level and its attenuation
        /// </summary>
        private static readonly IReadOnlyDictionary<int, AttenuatorSetting> oscillatorDict = new Dictionary<int, AttenuatorSetting>()
        {
            { 250, new AttenuatorSetting(refLevelSPL: 70, attenuation: 61.4)},
            { 315, new AttenuatorSetting(refLevelSPL: 70, attenuation: 61.478)},
            { 400, new AttenuatorSetting(refLevelSPL: 70, attenuation: 61.58)},
            { 500, new AttenuatorSetting(refLevelSPL: 70, attenuation: 61.7)},
            { 630, new AttenuatorSetting(refLevelSPL: 70, attenuation: 60.218)},
            { 800, new AttenuatorSetting(refLevelSPL: 70, attenuation: 58.28)},
            { 1000, new AttenuatorSetting(refLevelSPL: 70, attenuation: 56.000)},
            { 1250, new AttenuatorSetting(refLevelSPL: 70, attenuation: 51.7)},
            { 1600, new AttenuatorSetting(refLevelSPL: 70, attenuation: 48.020)},
            { 2000, new AttenuatorSetting(refLevelSPL: 70, attenuation: 50.5)},
            { 2500, new AttenuatorSetting(refLevelSPL: 70, attenuation: 49.4)},
            { 3150, new AttenuatorSetting(refLevelSPL: 70, attenuation: 48.645)},
            { 4000, new AttenuatorSetting(refLevelSPL: 70, attenuation: 50.6)},
            { 5000, new AttenuatorSetting(refLevelSPL: 70, attenuation: 49.75)},
            { 6300, new AttenuatorSetting(refLevelSPL: 70, attenuation: 49.005)},
            { 8000, new AttenuatorSetting(refLevelSPL: 70, attenuation: 49.6)},
            { 10000, new AttenuatorSetting(refLevelSPL: 70, attenuation: 44.7)},
            { 12500, new AttenuatorSetting(refLevelSPL: 70, attenuation: 45.6)},
            { 16000, new AttenuatorSetting(refLevelSPL: 70, attenuation: 43.6)},
        };


        /// <summary>
        /// It uses the same 19 keys as oscillatorDict, so a frequency valid for one frequency-keyed
        /// accessor is valid for the others.
        /// </summary>
        private static readonly IReadOnlyDictionary<int, AttenuatorSetting> pureToneDict = new Dictionary<int, AttenuatorSetting>()
        {
            { 250, new AttenuatorSetting(refLevelSPL: 70, attenuation: 67.6)},
            { 315, new AttenuatorSetting(refLevelSPL: 70, attenuation: 67.574)},
            { 400, new AttenuatorSetting(refLevelSPL: 70, attenuation: 67.540)},
            { 500, new AttenuatorSetting(refLevelSPL: 70, attenuation: 67.5)},
            { 630, new AttenuatorSetting(refLevelSPL: 70, attenuation: 66.070)},
            { 800, new AttenuatorSetting(refLevelSPL: 70, attenuation: 64.2)},
            { 1000, new AttenuatorSetting(refLevelSPL: 70, attenuation: 62.000)},
            { 1250, new AttenuatorSetting(refLevelSPL: 70, attenuation: 59.200)},
            { 1600, new AttenuatorSetting(refLevelSPL: 70, attenuation: 56.540)},
            { 2000, new AttenuatorSetting(refLevelSPL: 70, attenuation: 57.1)},
            { 2500, new AttenuatorSetting(refLevelSPL: 70, attenuation: 56.8)},
            { 3150, new AttenuatorSetting(refLevelSPL: 70, attenuation: 56.635)},
            { 4000, new AttenuatorSetting(refLevelSPL: 70, attenuation: 57.4)},
            { 5000, new AttenuatorSetting(refLevelSPL: 70, attenuation: 57.6)},
            { 6300, new AttenuatorSetting(refLevelSPL: 70, attenuation: 57.335)},
            { 8000, new AttenuatorSetting(refLevelSPL: 70, attenuation: 54.7)},
            { 10000, new AttenuatorSetting(refLevelSPL: 70, attenuation: 50.2)},
            { 12500, new AttenuatorSetting(refLevelSPL: 70, attenuation: 51.0)},
            { 16000, new AttenuatorSetting(refLevelSPL: 70, attenuation: 45.00)},
        };

        /// <summary>
        /// Narrowband values fall from 57.3 at 250 Hz to 32.4 at 16000 Hz, though not steadily
        /// (1600 Hz is 44.72, 2000 Hz is 46).
        /// </summary>
        private static readonly IReadOnlyDictionary<int, AttenuatorSetting> narrowbandDict = new Dictionary<int, AttenuatorSetting>()
        {
            { 250, new AttenuatorSetting(refLevelSPL: 70, attenuation: 57.3)},
            { 315, new AttenuatorSetting(refLevelSPL: 70, attenuation: 57.17)},
            { 400, new AttenuatorSetting(refLevelSPL: 70, attenuation: 57.0)},
            { 500, new AttenuatorSetting(refLevelSPL: 70, attenuation: 56.8)},
            { 630, new AttenuatorSetting(refLevelSPL: 70, attenuation: 55.292)},
            { 800, new AttenuatorSetting(refLevelSPL: 70, attenuation: 53.32)},
            { 1000, new AttenuatorSetting(refLevelSPL: 70, attenuation: 51)},
            { 1250, new AttenuatorSetting(refLevelSPL: 70, attenuation: 47.7)},
            { 1600, new AttenuatorSetting(refLevelSPL: 70, attenuation: 44.72)},
            { 2000, new AttenuatorSetting(refLevelSPL: 70, attenuation: 46)},
            { 2500, new AttenuatorSetting(refLevelSPL: 70, attenuation: 45.05)},
            { 3150, new AttenuatorSetting(refLevelSPL: 70, attenuation: 44.265)},
            { 4000, new AttenuatorSetting(refLevelSPL: 70, attenuation: 45.2)},
            { 5000, new AttenuatorSetting(refLevelSPL: 70, attenuation: 45.25)},
            { 6300, new AttenuatorSetting(refLevelSPL: 70, attenuation: 45.105)},
            { 8000, new AttenuatorSetting(refLevelSPL: 70, attenuation: 44.0)},
            { 10000, new AttenuatorSetting(refLevelSPL: 70, attenuation: 38.1)},
            { 12500, new AttenuatorSetting(refLevelSPL: 70, attenuation: 38.2)},
            { 16000, new AttenuatorSetting(refLevelSPL: 70, attenuation: 32.4)},
        };


        /// <summary>
        /// Single setting not keyed by frequency, returned by
        /// GetBroadbandAttenuatorSettingForRefLevel.
        /// </summary>
        private static readonly AttenuatorSetting broadbandValue = new AttenuatorSetting(refLevelSPL: 70, attenuation: 33.46);
        #endregion






    }


}
