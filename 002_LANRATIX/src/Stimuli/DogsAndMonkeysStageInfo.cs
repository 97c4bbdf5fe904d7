/*
 * Describes the editable settings of a Dogs and Monkeys stage. These are a label, whether an
 * ending score shows, and round counts and minimum-correct thresholds for the practice, training,
 * mixed practice and mixed phases. Each class-level display attribute supplies a label, a default
 * and a lower bound of 0, and the matching DisplayInputField property receives the value. All
 * display texts come from StageLabel or a fixed type name.
 */
using RALNOFEN.Parameters;

namespace Stimuli
{
	[PropertyChoiceTitle("Cognitive: Dogs & Monkeys", "DogsAndMonkeys")]
	[StringFieldDisplay(nameof(StageLabel), "Stage Label", defaultValue: "Dogs and Monkeys")]
	[BoolDisplay("ShowScore", "Show Ending Score", defaultValue: false)]
	[IntFieldDisplay(nameof(NumPracticeRoundsEachSide), "Practice Rounds Each Side", minValue: 0, defaultValue: 2)]
	[IntFieldDisplay(nameof(NumPracticeMinCorrect), "Min Correct Practice Rounds", minValue: 0, defaultValue: 3)]
	[IntFieldDisplay(nameof(NumTrainingRoundsEachSide), "Training Rounds Each Side", minValue: 0, defaultValue: 6)]
	[IntFieldDisplay(nameof(NumMixedPracticeLeftTargetRounds), "Mixed Practice Left Target Rounds", minValue: 0, defaultValue: 1)]
	[IntFieldDisplay(nameof(NumMixedPracticeRightTargetRounds), "Mixed Practice Right Target Rounds", minValue: 0, defaultValue: 1)]
	[IntFieldDisplay(nameof(NumMixedPracticeLeftNonTargetRounds), "Mixed Practice Left Non-Target Rounds", minValue: 0, defaultValue: 1)]
	[IntFieldDisplay(nameof(NumMixedPracticeRightNonTargetRounds), "Mixed Practice Right Non-Target Rounds", minValue: 0, defaultValue: 1)]
	[IntFieldDisplay(nameof(NumMixedPracticeMinCorrect), "Min Correct Mixed Practice Rounds", minValue: 0, defaultValue: 3)]
	[IntFieldDisplay(nameof(NumMixedLeftTargetRounds), "Mixed Left Target Rounds", minValue: 0, defaultValue: 12)]
	[IntFieldDisplay(nameof(NumMixedRightTargetRounds), "Mixed Right Target Rounds", minValue: 0, defaultValue: 12)]
	[IntFieldDisplay(nameof(NumMixedLeftNonTargetRounds), "Mixed Left Non-Target Rounds", minValue: 0, defaultValue: 12)]
	[IntFieldDisplay(nameof(NumMixedRightNonTargetRounds), "Mixed Right Non-Target Rounds", minValue: 0, defaultValue: 12)]
	public class DogsAndMonkeysStageInfo : GeneralBatteryStageInfo
	{
		// ShowScore is a key that differs from both property names, so it is written as a literal.
		// ShowEndingScore holds the value, and ShowEndingScoreKey is marked as that field's key.
		[DisplayInputField("ShowScore")]
		public bool ShowEndingScore { get; set; }
		[DisplayInputFieldKey("ShowScore")]
		public string ShowEndingScoreKey { get; set; }
		// The class attributes key these fields with nameof, but the properties use string
		// literals. Renaming a property changes the nameof key but not the literal, so both must
		// be edited together.
		[DisplayInputField("NumPracticeRoundsEachSide")]
		public int NumPracticeRoundsEachSide { get; set; }
		[DisplayInputField("NumPracticeMinCorrect")]
		public int NumPracticeMinCorrect { get; set; }
		[DisplayInputField("NumTrainingRoundsEachSide")]
		public int NumTrainingRoundsEachSide { get; set; }
		[DisplayInputField("NumMixedPracticeLeftTargetRounds")]
		public int NumMixedPracticeLeftTargetRounds { get; set; }
		[DisplayInputField("NumMixedPracticeRightTargetRounds")]
		public int NumMixedPracticeRightTargetRounds { get; set; }
		[DisplayInputField("NumMixedPracticeLeftNonTargetRounds")]
		public int NumMixedPracticeLeftNonTargetRounds { get; set; }
		[DisplayInputField("NumMixedPracticeRightNonTargetRounds")]
		public int NumMixedPracticeRightNonTargetRounds { get; set; }
		[DisplayInputField("NumMixedPracticeMinCorrect")]
		public int NumMixedPracticeMinCorrect { get; set; }
		// By default each of the four mixed categories has 12 rounds, 48 in all, while each of the
		// four mixed-practice categories has 1.
		[DisplayInputField("NumMixedLeftTargetRounds")]
		public int NumMixedLeftTargetRounds { get; set; }
		[DisplayInputField("NumMixedRightTargetRounds")]
		public int NumMixedRightTargetRounds { get; set; }
		[DisplayInputField("NumMixedLeftNonTargetRounds")]
		public int NumMixedLeftNonTargetRounds { get; set; }
		[DisplayInputField("NumMixedRightNonTargetRounds")]
		public int NumMixedRightNonTargetRounds { get; set; }

		public override string DisplayStageTypeText => "Dogs and Monkeys";
		public override string DisplayText => StageLabel;
		public override string DisplayName => StageLabel;
	}
}
