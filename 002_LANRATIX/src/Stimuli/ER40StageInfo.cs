/*
 * Holds the settings of an ER40 stage: practice and assessment rounds per stimulus, allowed
 * practice errors, cue and response times bounded to 5 through 60 seconds, and a tutorial switch.
 * It reports its values as valid unconditionally, adds no rectification rules, and declares the
 * ER40 module type.
 */
using RALNOFEN.Parameters;
using System.Collections.Generic;

namespace Stimuli
{
	[PropertyChoiceTitle("ER40 Task", "ER40Task")]
	[PropertyChoiceInfo("The ER40 Task")]

	[StringFieldDisplay(nameof(StageLabel), "Stage Label", defaultValue: "ER40 Task")]
	[IntFieldDisplay(nameof(PracticeRoundsPerStim), "Practice Rounds Per Stim", defaultValue: 1)]
	[IntFieldDisplay(nameof(AssessmentRoundsPerStim), "Assessment Rounds Per Stim",  defaultValue: 16)]
	[IntFieldDisplay(nameof(PracticeNumberOfPossibleErrors), "Practice Number of Possible Errors", defaultValue: 3)]
	[DoubleFieldDisplay(nameof(CueTime), "Cue Time", min: 5, max: 60, defaultValue: 10, units: "s")]
	[DoubleFieldDisplay(nameof(ResponseTime), "Response Time", min: 5, max: 60, defaultValue: 15, units: "s")]
	[BoolDisplay(nameof(EnableTutorial), "Enable Tutorial", defaultValue: true)]
	public class ER40StageInfo : GeneralBatteryStageInfo
	{
		[DisplayInputField(nameof(PracticeRoundsPerStim))]
		public int PracticeRoundsPerStim { get; set; }
	
		[DisplayInputField(nameof(AssessmentRoundsPerStim))]
		public int AssessmentRoundsPerStim { get; set; }
	
		[DisplayInputField(nameof(PracticeNumberOfPossibleErrors))]
		public int PracticeNumberOfPossibleErrors { get; set; }
	
		[DisplayInputField(nameof(CueTime))]
		public double CueTime { get; set; }
	
		[DisplayInputField(nameof(ResponseTime))]
		public double ResponseTime { get; set; }
		
		[DisplayInputField(nameof(EnableTutorial))]
		public bool EnableTutorial { get; set; }
	
		public override string DisplayStageTypeText => "ER40 Task";
		public override string DisplayText => StageLabel;
		public override string DisplayName => StageLabel;

		/// <summary>
		/// Returns true for any values, including zero or negative round counts.
		/// </summary>
		public override bool CurrentValuesValid()
		{
			return true;
		}

		/// <summary>
		/// Empty, so this stage adds nothing to the rectifier.
		/// </summary>
		public override void UpdateStateVarRectifier(InputRectificationContainer rectifier) { }

		public override void PopulateModuleTypes(ICollection<ModuleType> moduleTypes)
		{
			// Adds to the caller's collection without clearing it, so any entries already there
			// are kept.
			moduleTypes.Add(ModuleType.ER40);
		}
	}
}
