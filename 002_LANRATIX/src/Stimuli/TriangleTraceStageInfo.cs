/*
 * Settings of the Triangle Trace game stage. Each property is bound by name to an editor field
 * that supplies its default and limits. The stage label is shown as the stage's name and summary
 * in lists.
 */
using RALNOFEN.Parameters;

namespace Stimuli
{
	// The ACE game Triangle Trace (LANRATIX.ACE.Games.TNT): trace figures, tap for the target cues, then both at once.
	[PropertyChoiceTitle("ACE Triangle Trace")]
	[StringFieldDisplay(nameof(StageLabel), "Stage Label", defaultValue: "Triangle Trace")]
	[BoolDisplay(nameof(EnablePractice), "Enable Practice", defaultValue: true)]
	[IntFieldDisplay(nameof(TraceTrialCount), "Trace Trials", defaultValue: 16, minValue: 0)]
	[IntFieldDisplay(nameof(TapTrialCount), "Tap Trials", defaultValue: 40, minValue: 0)]
	[IntFieldDisplay(nameof(TntTrialCount), "Tap and Trace Trials", defaultValue: 40, minValue: 0)]
	[DoubleFieldDisplay(nameof(PercentageOfTargetCues), "Target Cues", defaultValue: 0.5, min: 0, max: 1)]
	[DoubleFieldDisplay(nameof(PercentageOfHclCues), "HCL Cues", defaultValue: 0.25, min: 0, max: 1)]
	[IntFieldDisplay(nameof(NoGoPracticeResponseWindowIntervalMs), "No-Go Practice Response Window", defaultValue: 1500, minValue: 0, units: "ms")]
	public class TriangleTraceStageInfo : GeneralBatteryStageInfo
	{
		[DisplayInputField(nameof(EnablePractice))]
		public bool EnablePractice { get; set; }

		/// <summary>
		/// Each of the three trial counts may be zero in the editor; the defaults are 16 trace, 40
		/// tap and 40 tap-and-trace trials.
		/// </summary>
		[DisplayInputField(nameof(TraceTrialCount))]
		public int TraceTrialCount { get; set; }

		[DisplayInputField(nameof(TapTrialCount))]
		public int TapTrialCount { get; set; }

		[DisplayInputField(nameof(TntTrialCount))]
		public int TntTrialCount { get; set; }

		/// <summary>
		/// The editor limits each cue fraction to 0 through 1 separately and does not check their
		/// sum; the defaults are 0.5 and 0.25.
		/// </summary>
		[DisplayInputField(nameof(PercentageOfTargetCues))]
		public double PercentageOfTargetCues { get; set; }

		[DisplayInputField(nameof(PercentageOfHclCues))]
		public double PercentageOfHclCues { get; set; }

		/// <summary>
		/// In milliseconds; the default 1500 is one and a half seconds.
		/// </summary>
		[DisplayInputField(nameof(NoGoPracticeResponseWindowIntervalMs))]
		public int NoGoPracticeResponseWindowIntervalMs { get; set; }

		public override string DisplayStageTypeText => "ACE Triangle Trace";
		public override string DisplayText => StageLabel;
		public override string DisplayName => StageLabel;
	}
}
