/*
 * Holds the settings of a Flanker stage and supplies the dropdown entries for its stimulus type.
 * GetStimType is named as the list function of the StimType dropdown, and it pairs each offered
 * enum value's integer with a readable label.
 */
using System.Collections.Generic;
using RALNOFEN.Parameters;

namespace Stimuli
{
	[PropertyChoiceTitle("Flanker")]
	[StringFieldDisplay(nameof(StageLabel), "Stage Label", defaultValue: "Flanker")]
	[EnumDropdownDisplay(nameof(StimType), "Stim Type", listFunction: nameof(GetStimType))]
	[IntFieldDisplay(nameof(AssessmentRoundsPerStim), "Assessment Rounds per Stim", minValue: 1, defaultValue: 16)]
	[DoubleFieldDisplay(nameof(CueTime), "Cue Time", defaultValue: 0.5, min: 0, units: "s")]
	[BoolDisplay(nameof(UsingJitter), displayName: "Using Jitter", defaultValue: true)]
	[BoolDisplay(nameof(SkipEndScreen), displayName: "Skip End Screen", defaultValue: true)]
	public class FlankerStageInfo : GeneralBatteryStageInfo
	{
		[DisplayInputField(nameof(StimType))]
		public FlankerEngine.StimType StimType { get; set; }
		
		[DisplayInputField(nameof(CueTime))]
		public double CueTime { get; set; }
		
		[DisplayInputField(nameof(AssessmentRoundsPerStim))]
		public int AssessmentRoundsPerStim { get; set; }
		
		[DisplayInputField(nameof(UsingJitter))]
		public bool UsingJitter { get; set; }
		
		[DisplayInputField(nameof(SkipEndScreen))]
		public bool SkipEndScreen { get; set; }
		
		public override string DisplayStageTypeText => "Flanker";
		public override string DisplayText => StageLabel;
		public override string DisplayName => StageLabel;

		/// <summary>
		/// Adds no rectification rules for this stage.
		/// </summary>
		public override void UpdateStateVarRectifier(InputRectificationContainer rectifier){}

		/// <summary>
		/// Offers only the Arrows and Cats and Dogs values, in that order, and pairs each label
		/// with its enum value cast to int.
		/// </summary>
		public static List<ValueNamePair> GetStimType()
		{
			return new List<ValueNamePair>()
			{
				new ValueNamePair((int)FlankerEngine.StimType.Arrows, "Arrows"),
				new ValueNamePair((int)FlankerEngine.StimType.CatsAndDogs, "Cats and Dogs"),
			};
		}
	}
}
