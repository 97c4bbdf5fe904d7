/*
 * A selectable stimulus whose sound comes from an imported audio file. The import scheme defaults
 * to a fixed file name, and ConstructSound returns a renderer bound to this stimulus.
 */
using RALNOFEN.Audio.Filters;
using RALNOFEN.Audio.Renderers;
using RALNOFEN.Modularization;
using RALNOFEN.Parameters;

namespace Stimuli.AudioAssessment
{
    [PropertyChoiceTitle("AudioAssessment Import", "")]
    public class AudioAssessmentStimulus : StimulusBase
    {
        [AppendSelection(typeof(FixedImportSchemeAudioAssessment))] public IImportSchemeAudioAssessment ImportScheme { get; set; }
        public override SoundBase ConstructSound()
        {
            return new AudioAssessmentRenderer(this);
        }
    }
}
