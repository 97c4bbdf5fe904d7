// Stands for the absent calibration records of the Pod device: a calibration profile and a validation run are measured
// on the device (absent here) and read from it. The stand-in holds the measured points that the calibration view reads.
using System;
using System.Collections.Generic;

namespace RALNOFEN.Audio.Audiometry
{
    // One measured point: for a source and frequency (0 for broadband), the gain (dB) set on the device, the level
    // (dB SPL) it should play and the level measured
    public class CalibrationPoint
    {
        public global::Pod.FrequencySource Source { get; set; }
        public double Frequency { get; set; }
        public double Gain { get; set; }
        public double LevelSPL { get; set; }
        public double MeasuredSPL { get; set; }
    }

    public class CalibrationProfile
    {
        public DateTime CalibrationDate { get; set; }
        public List<CalibrationPoint> Points { get; } = new List<CalibrationPoint>();
    }

    public class ValidationResults
    {
        public DateTime ValidationDate { get; set; }
        public List<CalibrationPoint> Points { get; } = new List<CalibrationPoint>();
    }
}
