/*
 * Defines an audio-test stage on a word-list stage base through display attributes. The integer
 * RecordTime is edited through the RecordTime field display, and PopulateModuleTypes adds the ACT
 * module type.
 */
using ACT.WordList;
using RALNOFEN.Parameters;

[PropertyChoiceInfo("Records from microphone then plays back to test audio recording quality")]
[PropertyChoiceTitle("Test Audio", "TestAudio", ChoiceRenderingModifier.NONE)]
[IntFieldDisplay("RecordTime", "Record Audio Time", 5, 1, 10)]
[StringFieldDisplay("StageLabel", "Stage Label", "Audio Testing")]
public class TestAudioStageInfo : WordListBaseStageInfo
{
	public override string DisplayStageTypeText => "Audio Testing";

	[DisplayInputField("RecordTime")]
	public int RecordTime { get; set; }

	public override void PopulateModuleTypes(System.Collections.Generic.ICollection<ModuleType> moduleTypes)
	{
		moduleTypes.Add(ModuleType.ACT);
	}
}
