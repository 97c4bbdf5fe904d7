/*
 * Provides the choices of session time limit, each measuring elapsed seconds on
 * Time.realtimeSinceStartup from the moment Initialize is called. CanEnd tells whether the session
 * may stop and MustEnd whether it has to. A missing bound is answered with a constant: true for
 * CanEnd and false for MustEnd. Initialize must run before the properties are read, or elapsed
 * time counts from application start while startTime is still zero.
 */
using RALNOFEN.Parameters;
using UnityEngine;

namespace Algorithm.AlgorithmTimeConstraints
{
    [PropertyChoiceTitle("No Time Constraint")]
    public class AlgorithmNoTimeConstraint : CommonPropertyGroup, IAlgorithimTimeConstraints
    {
        public void Initialize() { }

        public bool CanEnd => true;
        public bool MustEnd => false;
    }

    [PropertyChoiceTitle("Minimum Time")]
    [DoubleFieldDisplay("MinimumTime", "Minimum Time", 60, 0, double.MaxValue, "s")]
    public class AlgorithmMinTimeConstraint : CommonPropertyGroup, IAlgorithimTimeConstraints
    {
        private float startTime;

        [DisplayInputField("MinimumTime")]
        public double MinimumTime { get; set; }

        /// <summary>
        /// realtimeSinceStartup is not scaled by Time.timeScale, so a paused or slowed game still
        /// uses up the limit.
        /// </summary>
        public void Initialize() => startTime = Time.realtimeSinceStartup;

        public bool CanEnd => Time.realtimeSinceStartup - startTime >= MinimumTime;
        public bool MustEnd => false;
    }

    [PropertyChoiceTitle("Maximum Time")]
    [DoubleFieldDisplay("MaximumTime", "Maximum Time", 600, 0, double.MaxValue, "s")]
    public class AlgorithmMaxTimeConstraint : CommonPropertyGroup, IAlgorithimTimeConstraints
    {
        private float startTime;

        [DisplayInputField("MaximumTime")]
        public double MaximumTime { get; set; }

        public void Initialize() => startTime = Time.realtimeSinceStartup;

        public bool CanEnd => true;
        public bool MustEnd => Time.realtimeSinceStartup - startTime >= MaximumTime;
    }

    [PropertyChoiceTitle("Minimum and Maximum Time")]
    [DoubleFieldDisplay("MinimumTime", "Minimum Time", 60, 0, double.MaxValue, "s")]
    [DoubleFieldDisplay("MaximumTime", "Maximum Time", 600, 0, double.MaxValue, "s")]
    public class AlgorithmMinMaxTimeConstraint : CommonPropertyGroup, IAlgorithimTimeConstraints
    {
        private float startTime;

        [DisplayInputField("MinimumTime")]
        public double MinimumTime { get; set; }
        [DisplayInputField("MaximumTime")]
        public double MaximumTime { get; set; }

        public void Initialize() => startTime = Time.realtimeSinceStartup;

        public bool CanEnd => Time.realtimeSinceStartup - startTime >= MinimumTime;
        /// <summary>
        /// Both bounds share one start, so with 60 and 600 the session can end after one minute and
        /// must end after ten.
        /// </summary>
        public bool MustEnd => Time.realtimeSinceStartup - startTime >= MaximumTime;
    }
}
