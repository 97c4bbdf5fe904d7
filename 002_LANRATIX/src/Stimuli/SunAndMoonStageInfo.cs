/*
 * Settings of the Sun and Moon game stage. Each property is bound by name to an editor field that
 * supplies its default and limits. The stage label is shown as the stage's name and summary in
 * lists.
 */
using RALNOFEN.Parameters;

namespace Stimuli
{
	// The ACE game Sun and Moon (LANRATIX.ACE.Games.TaskSwitch2): color-only and shape-only trials, then mixed ones.
	[PropertyChoiceTitle("ACE Sun and Moon")]
	[StringFieldDisplay(nameof(StageLabel), "Stage Label", defaultValue: "Sun and Moon")]
	[BoolDisplay(nameof(EnablePractice), "Enable Practice", defaultValue: true)]
	[IntFieldDisplay(nameof(NumberOfTrials), "Number of Trials", defaultValue: 30, minValue: 1)]
	[IntFieldDisplay(nameof(NumberOfColorOnlyTrials), "Color Only Trials", defaultValue: 0, minValue: 0)]
	[IntFieldDisplay(nameof(NumberOfShapeOnlyTrials), "Shape Only Trials", defaultValue: 0, minValue: 0)]
	[DoubleFieldDisplay(nameof(SwitchRatio), "Switch Ratio", defaultValue: 0.333333, min: 0, max: 1)]
	[IntFieldDisplay(nameof(HintIntervalMs), "Hint Interval", defaultValue: 1000, minValue: 0, units: "ms")]
	public class SunAndMoonStageInfo : GeneralBatteryStageInfo
	{
		[DisplayInputField(nameof(EnablePractice))]
		public bool EnablePractice { get; set; }

		/// <summary>
		/// The editor requires at least one trial; the default is 30.
		/// </summary>
		[DisplayInputField(nameof(NumberOfTrials))]
		public int NumberOfTrials { get; set; }

		/// <summary>
		/// The editor allows zero here and for shape-only trials, and both default to 0.
		/// </summary>
		[DisplayInputField(nameof(NumberOfColorOnlyTrials))]
		public int NumberOfColorOnlyTrials { get; set; }

		[DisplayInputField(nameof(NumberOfShapeOnlyTrials))]
		public int NumberOfShapeOnlyTrials { get; set; }

		/// <summary>
		/// The editor limits this to a fraction from 0 to 1, with a default of about one third.
		/// </summary>
		[DisplayInputField(nameof(SwitchRatio))]
		public double SwitchRatio { get; set; }

		/// <summary>
		/// In milliseconds; the default 1000 is one second, and 0 is allowed.
		/// </summary>
		[DisplayInputField(nameof(HintIntervalMs))]
		public int HintIntervalMs { get; set; }

		public override string DisplayStageTypeText => "ACE Sun and Moon";
		public override string DisplayText => StageLabel;
		public override string DisplayName => StageLabel;
	}
}
