/*
 * Supplies the assessment stimulus with a file name from one stored string, which defaults to
 * SSN_babble_s.wav. Targets use the string unchanged. Standards pass it through the chosen
 * standard behavior, either mirrored or split.
 */
using RALNOFEN.Audio;
using RALNOFEN.Parameters;

namespace Stimuli.AudioAssessment
{
    [StringFieldDisplay(nameof(Value), "Filepath", "SSN_babble_s.wav")]
    [StringFieldDisplay(nameof(StandardValue), "Filepath", "SSN_babble_s.wav")]
    public class FixedImportSchemeAudioAssessment : SimpleValueStore<string>,
        IImportSchemeAudioAssessment
    {
        [AppendSelection(typeof(MirroredStandardBehavior<string>),
            typeof(SplitStandardBehavior<string>))]
        public IStandardBehavior<string> StandardBehavior { get; set; }

        /// <summary>
        /// This is an explicit implementation, so it can be called only through
        /// IImportSchemeAudioAssessment.
        /// </summary>
        string IImportSchemeAudioAssessment.GetFilepath(bool target)
        {
            if (target)
                return Value;
            else
            {
                return StandardBehavior.GetStandard(Value);
            }
        }
    }
}
