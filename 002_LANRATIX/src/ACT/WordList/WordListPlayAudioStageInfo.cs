/*
 * Declares the settings of the play-then-record stage, with an audio choice whose only option is
 * the ACT story and a countdown choice shared with the recall stage. StoryAudioType hands out
 * ACTLibrary.Story, rewound on each read, so the story must be prepared before the stage reads it,
 * or the property returns null.
 */
using System.Collections.Generic;
using RALNOFEN.Audio;
using RALNOFEN.Parameters;

namespace ACT.WordList
{
    // Plays a recording, then records the participant's spoken answer (an .ogg file)
    [PropertyChoiceTitle("Word List: Play Audio", "WordListPlayAudio")]
    [PropertyChoiceInfo("Plays audio, then records the participant's answer")]
    [StringFieldDisplay(nameof(StageLabel), "Stage Label", "Verbal Question")]
    [StringFieldDisplay(nameof(TitleText), "Title Text", "Listen")]
    [StringFieldDisplay(nameof(PlaybackText), "Playback Text", "Listen carefully")]
    [StringFieldDisplay(nameof(RecordingText), "Recording Text", "Tell what you heard")]
    [StringFieldDisplay(nameof(CompletedText), "Completed Text", "Done")]
    [DoubleFieldDisplay(nameof(MinimumRecordingTime), "Minimum Recording Time", 5, min: 0, units: "s")]
    [DoubleFieldDisplay(nameof(MaximumRecordingTime), "Maximum Recording Time", 90, min: 0, units: "s")]
    public class WordListPlayAudioStageInfo : WordListBaseStageInfo
    {
        [DisplayInputField(nameof(TitleText))] public string TitleText { get; set; }
        [DisplayInputField(nameof(PlaybackText))] public string PlaybackText { get; set; }
        [DisplayInputField(nameof(RecordingText))] public string RecordingText { get; set; }
        [DisplayInputField(nameof(CompletedText))] public string CompletedText { get; set; }
        /// <summary>
        /// Seconds, like the maximum below; the attributes only keep both at or above 0, so nothing
        /// here orders the two.
        /// </summary>
        [DisplayInputField(nameof(MinimumRecordingTime))] public double MinimumRecordingTime { get; set; }
        [DisplayInputField(nameof(MaximumRecordingTime))] public double MaximumRecordingTime { get; set; }

        [AppendSelection(typeof(StoryAudioType))]
        public IAudioType AudioType { get; set; }

        /// <summary>
        /// Either NoCountdown or a Countdown whose texts come from GetCountdownTextList.
        /// </summary>
        [AppendSelection(typeof(NoCountdown), typeof(Countdown))]
        public ICountdownType CountdownType { get; set; }

        public override string DisplayStageTypeText => "Word List Play Audio";

        /// <summary>
        /// Adds ACT to the caller's collection without clearing it first.
        /// </summary>
        public override void PopulateModuleTypes(ICollection<ModuleType> moduleTypes)
        {
            moduleTypes.Add(ModuleType.ACT);
        }
    }

    // The audio that a Play Audio stage plays
    [PropertyGroupTitle("Audio", "AudioType")]
    public interface IAudioType : IPropertyGroup
    {
        IBGCStream AudioStream { get; }
    }

    // The story of the ACT library (ACTLibrary.InitializeStoryAsync prepares it), from its start
    [PropertyChoiceTitle("Story", "Story", StandardChoiceRendering)]
    public class StoryAudioType : CommonPropertyGroup, IAudioType
    {
        public IBGCStream AudioStream
        {
            get
            {
                // One shared object: every read of AudioStream returns this same stream and
                // rewinds it, so reading the property during playback restarts it.
                IBGCStream story = ACTLibrary.Story;
                // If the story is not yet prepared, the stream is null, the rewind is skipped and
                // null is returned.
                story?.Reset();
                return story;
            }
        }
    }
}
