/*
 * Turns Pod calibration data into the strings and numbers a calibration view displays. The views
 * cover a Pod with no calibration, the points of one calibration profile or validation result, and
 * two profiles compared gain by gain. The single and comparison views select points with the
 * shared format helpers, by source and exact frequency, sorted by rising gain. Both report the
 * largest absolute level difference, or 0 when no point matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALNOFEN.Audio.Audiometry;

namespace Pod
{
    // The kinds of sound a Pod calibration measures, in the order of the calibration view's type list
    public enum FrequencySource
    {
        PureTone = 0,
        Narrowband = 1,
        Broadband = 2,
        Oscillator = 3
    }

    // What the calibration view shows: a date, the frequencies of a source and, for one of them, a table of
    // (gain, level, measured level) rows with the largest difference of level (dB)
    public interface IViewPodCalibration
    {
        string GetCalibrationDate();
        IList<double> GetFrequencies(FrequencySource source);
        List<(string, string, string)> GetLevels(FrequencySource source, double frequency);
        double GetLargestError(FrequencySource source, double frequency);
    }

    /// <summary>
    /// GetFrequencies returns null here rather than an empty list, so callers must check for null
    /// before iterating.
    /// </summary>
    public class ViewNoPodCalibration : IViewPodCalibration
    {
        public string GetCalibrationDate()
        {
            return "No Calibration";
        }

        public IList<double> GetFrequencies(FrequencySource source)
        {
            return null;
        }

        public List<(string, string, string)> GetLevels(FrequencySource source, double frequency)
        {
            return new List<(string, string, string)>();
        }

        public double GetLargestError(FrequencySource source, double frequency)
        {
            return 0.0;
        }
    }

    // The measured points of one calibration or validation: the level each gain should play against the level measured
    public class ViewPodSingleCalibration : IViewPodCalibration
    {
        private readonly string date;
        private readonly List<CalibrationPoint> points;

        public ViewPodSingleCalibration(CalibrationProfile calibrationProfile)
            : this(calibrationProfile.CalibrationDate, calibrationProfile.Points)
        {
        }

        /// <summary>
        /// Protected so the validation view can reuse it with a validation's date and points. The
        /// date is formatted once here; the list reference is stored, not copied.
        /// </summary>
        protected ViewPodSingleCalibration(DateTime date, List<CalibrationPoint> points)
        {
            this.date = ViewPodCalibrationFormat.Date(date);
            this.points = points;
        }

        public string GetCalibrationDate()
        {
            return date;
        }

        public IList<double> GetFrequencies(FrequencySource source)
        {
            return ViewPodCalibrationFormat.Frequencies(points, source);
        }

        public List<(string, string, string)> GetLevels(FrequencySource source, double frequency)
        {
            // Each row holds the gain as "x.x dB", the level the point should play and the
            // measured level, both levels to one decimal, in rising gain order.
            return ViewPodCalibrationFormat.PointsAt(points, source, frequency)
                .Select(p => (ViewPodCalibrationFormat.Gain(p.Gain), $"{p.LevelSPL:F1}", $"{p.MeasuredSPL:F1}"))
                .ToList();
        }

        public double GetLargestError(FrequencySource source, double frequency)
        {
            // DefaultIfEmpty makes Max return 0 for a frequency with no points instead of
            // throwing. For example, level/measured pairs 60.0/58.5 and 70.0/71.2 give 1.5.
            return ViewPodCalibrationFormat.PointsAt(points, source, frequency)
                .Select(p => Math.Abs(p.MeasuredSPL - p.LevelSPL))
                .DefaultIfEmpty(0.0)
                .Max();
        }
    }

    /// <summary>
    /// Displays a validation result exactly like a single calibration, taking its date from
    /// ValidationDate.
    /// </summary>
    public class ViewPodValidation : ViewPodSingleCalibration
    {
        public ViewPodValidation(ValidationResults validationResults)
            : base(validationResults.ValidationDate, validationResults.Points)
        {
        }
    }

    // Two calibrations side by side: the level measured at each gain by the first and by the second
    public class ViewPodCompareCalibration : IViewPodCalibration
    {
        private readonly CalibrationProfile first;
        private readonly CalibrationProfile second;

        public ViewPodCompareCalibration(CalibrationProfile first, CalibrationProfile second)
        {
            this.first = first;
            this.second = second;
        }

        public string GetCalibrationDate()
        {
            return $"{ViewPodCalibrationFormat.Date(first.CalibrationDate)} vs {ViewPodCalibrationFormat.Date(second.CalibrationDate)}";
        }

        public IList<double> GetFrequencies(FrequencySource source)
        {
            // Lists only the frequencies both profiles measured, in the first profile's ascending
            // order. For example, 500, 1000, 2000 against 1000, 4000 gives just 1000.
            return ViewPodCalibrationFormat.Frequencies(first.Points, source)
                .Intersect(ViewPodCalibrationFormat.Frequencies(second.Points, source))
                .ToList();
        }

        public List<(string, string, string)> GetLevels(FrequencySource source, double frequency)
        {
            // The columns are gain, the first profile's measured level and the second profile's
            // measured level; the planned level is not shown.
            return Pairs(source, frequency)
                .Select(p => (ViewPodCalibrationFormat.Gain(p.Item1.Gain), $"{p.Item1.MeasuredSPL:F1}", $"{p.Item2.MeasuredSPL:F1}"))
                .ToList();
        }

        public double GetLargestError(FrequencySource source, double frequency)
        {
            // This is the gap between the two measured levels at each shared gain, not a
            // measured-versus-planned error.
            return Pairs(source, frequency)
                .Select(p => Math.Abs(p.Item1.MeasuredSPL - p.Item2.MeasuredSPL))
                .DefaultIfEmpty(0.0)
                .Max();
        }

        private IEnumerable<(CalibrationPoint, CalibrationPoint)> Pairs(FrequencySource source, double frequency)
        {
            // The second profile's points are listed once so each point of the first can be
            // matched by exact gain. Gains present in only one profile are dropped, and if the
            // second has several points at one gain, only the first of them is used.
            var secondPoints = ViewPodCalibrationFormat.PointsAt(second.Points, source, frequency).ToList();
            foreach (var point in ViewPodCalibrationFormat.PointsAt(first.Points, source, frequency))
            {
                var match = secondPoints.FirstOrDefault(p => p.Gain == point.Gain);
                if (match != null)
                {
                    yield return (point, match);
                }
            }
        }
    }

    internal static class ViewPodCalibrationFormat
    {
        public static string Date(DateTime date)
        {
            return date.ToString("yyyy-MM-dd HH:mm");
        }

        public static string Gain(double gain)
        {
            // For example, -10 gives "-10.0 dB".
            return $"{gain:F1} dB";
        }

        // The frequencies measured for the source, lowest first; broadband is measured at no single frequency
        public static List<double> Frequencies(List<CalibrationPoint> points, FrequencySource source)
        {
            // Frequencies are compared as exact doubles. For example, points at 1000, 250 and 1000
            // give [250, 1000].
            return points.Where(p => p.Source == source && p.Frequency > 0).Select(p => p.Frequency).Distinct().OrderBy(f => f).ToList();
        }

        public static IEnumerable<CalibrationPoint> PointsAt(List<CalibrationPoint> points, FrequencySource source, double frequency)
        {
            // Uses exact double equality, so the frequency passed in should come from Frequencies
            // over the same points.
            return points.Where(p => p.Source == source && p.Frequency == frequency).OrderBy(p => p.Gain);
        }
    }
}
