/*
 * Settings of the UFO game stage. Each property is bound by name to an editor field that supplies
 * its default and limits. The stage label is shown as the stage's name and summary in lists.
 */
using RALNOFEN.Parameters;

namespace Stimuli
{
	// The ACE game UFO (LANRATIX.ACE.Games.SAAT): tap for the targets, hold back for the others.
	[PropertyChoiceTitle("ACE UFO")]
	[StringFieldDisplay(nameof(StageLabel), "Stage Label", defaultValue: "UFO")]
	[BoolDisplay(nameof(EnablePractice), "Enable Practice", defaultValue: true)]
	[IntFieldDisplay(nameof(NumberOfTrials), "Number of Trials", defaultValue: 30, minValue: 1)]
	[DoubleFieldDisplay(nameof(TargetFrequency), "Target Frequency", defaultValue: 0.75, min: 0, max: 1)]
	[IntFieldDisplay(nameof(NoGoPracticeResponseWindowIntervalMs), "No-Go Practice Response Window", defaultValue: 2100, minValue: 0, units: "ms")]
	public class UFOStageInfo : GeneralBatteryStageInfo
	{
		[DisplayInputField(nameof(EnablePractice))]
		public bool EnablePractice { get; set; }

		/// <summary>
		/// The editor requires at least one trial; the default is 30.
		/// </summary>
		[DisplayInputField(nameof(NumberOfTrials))]
		public int NumberOfTrials { get; set; }

		/// <summary>
		/// The editor limits this to a fraction from 0 to 1; the default is 0.75.
		/// </summary>
		[DisplayInputField(nameof(TargetFrequency))]
		public double TargetFrequency { get; set; }

		/// <summary>
		/// In milliseconds; the default 2100 is 2.1 seconds.
		/// </summary>
		[DisplayInputField(nameof(NoGoPracticeResponseWindowIntervalMs))]
		public int NoGoPracticeResponseWindowIntervalMs { get; set; }

		public override string DisplayStageTypeText => "ACE UFO";
		public override string DisplayText => StageLabel;
		public override string DisplayName => StageLabel;
	}
}
