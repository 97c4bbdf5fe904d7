/*
 * Wraps a single battery stage, chosen from a fixed list of stage types, so it can be edited as
 * one property group. Reset builds a fresh internal group for Stage. PopulateFrom fills Stage from
 * the serialized data of an existing stage's StageInfo. Both methods locate the Stage property by
 * reflection.
 */
using ACT.Drawing;
using ACT.Question;
using ACT.TrailMaking;
using ACT.WordList;
using RALNOFEN.Parameters;
using Stimuli.PL;
using Stimuli.Pod;

namespace Stimuli
{
	[PropertyGroupTitle("New Battery Stage")]
	[PropertyChoiceTitle("Custom")]
	public class CreateNewBatteryStageInfo : CommonPropertyGroup
	{
		/// <summary>
		/// Lists the stage types offered for Stage, including the Dogs and Monkeys, ER40, Flanker
		/// and contour stages defined alongside. A stage class not named here is not among these
		/// choices.
		/// </summary>
		[AppendSelection(typeof(NewAssessmentStageInfo), typeof(NewPLAssessmentStageInfo), typeof(CreateNewPodStageInfo),
			typeof(AddSharedAssessmentStageInfo), typeof(CloneBatteryStageInfo), typeof(SubBatteryStageInfo),
			typeof(ConditionalSubBatteryStageInfo), typeof(InstructionsStageInfo), typeof(SurveyStageInfo),
			typeof(InputStageInfo), typeof(ScriptStageInfo), typeof(BreakStageInfo), typeof(ReportStageInfo),
			typeof(ConfigurationStageInfo), typeof(IncrementProgressStageInfo), typeof(TrailMakingInstructionsStageInfo),
			typeof(TrailMakingDemonstrationStageInfo),
			typeof(TrailMakingTaskStageInfo), typeof(WordListInstructionsStageInfo), typeof(WordListShowWordsStageInfo),
			typeof(WordListRecallStageInfo), typeof(WordListRecognitionStageInfo), typeof(WordListPlayAudioStageInfo),
			typeof(WordListWordPairStageInfo), typeof(WordListWordPairRecallStageInfo), typeof(WordListBostonImagesStageInfo),
			typeof(WordListMultipleChoiceStageInfo), typeof(DrawingInstructionsStageInfo),
			typeof(DrawingCopyStageInfo), typeof(DrawingFreehandStageInfo), typeof(QuestionSingleStageInfo),
			typeof(QuestionMultiStageInfo), typeof(DogsAndMonkeysStageInfo), typeof(CorsiBlocksStageInfo),
			typeof(MatrixReasoningStageInfo), typeof(PipesStageInfo), typeof(SpaceRaceStageInfo),
			typeof(SpaceRaceTutorialStageInfo), typeof(AvdatStageInfo),
			typeof(ReadingSpeedStageInfo), typeof(CancellationTaskStageInfo), typeof(LetterNumberStageInfo),
			typeof(FlankerStageInfo), typeof(NBackStageInfo), typeof(RuleSwitchStageInfo), typeof(PasatPlusStageInfo),
			typeof(EFMatHubTaskStageInfo), typeof(EFMatFlankerTaskStageInfo),
			typeof(EFMatCountermandingTaskStageInfo), typeof(EFMatRuleSwitchTaskStageInfo),
			typeof(EFMatCancellationTaskStageInfo), typeof(EFMatMagnitudeTaskStageInfo), typeof(EFMatStroopTaskStageInfo),
			typeof(EFMatCorsiTaskStageInfo), typeof(EFMatCorsiDistractorTaskStageInfo),
			typeof(EFMatNumberLineTaskStageInfo), typeof(EFMatPasatTaskStageInfo), typeof(GaborContourTaskStageInfo),
			typeof(GaborContourTutorialStageInfo), typeof(ER40StageInfo), typeof(AmbientNoiseStageInfo),
			typeof(SunAndMoonStageInfo), typeof(UFOStageInfo), typeof(TriangleTraceStageInfo), typeof(KBStageInfo)
		)]
		public BatteryStageInfo Stage { get; set; }

		public void Reset()
		{
			// nameof keeps the reflected property lookup in step with any rename of Stage, and
			// GetType() looks the property up on the runtime type.
			this.ConstructNewInternalPropertyGroup(GetType().GetProperty(nameof(Stage)));
		}

		public void PopulateFrom(BatteryStageUIInfo info)
		{
			// Both info and info.StageInfo are dereferenced, so if either is null a
			// NullReferenceException is thrown before anything is deserialized.
			this.DeserializeInternalPropertyGroup(GetType().GetProperty(nameof(Stage)),
				info.StageInfo.Internal_GetSerializedData());
		}
	}
}
