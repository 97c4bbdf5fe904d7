/*
 * Produces the sound buffer for an audio assessment stimulus by loading a WAV file from the
 * AudioAssessment module data folder and standardizing its RMS. The stimulus's import scheme picks
 * the file name for target or standard presentations. A failed load throws a composition exception
 * that carries the file path and the stimulus's group path.
 */
using System;
using System.IO;
using RALNOFEN.Audio;
using RALNOFEN.Audio.Filters;
using RALNOFEN.Audio.Renderers;
using RALNOFEN.IO;
using RALNOFEN.Modularization;
using RALNOFEN.Parameters;
using RALNOFEN.Parameters.Exceptions;

namespace Stimuli.AudioAssessment
{
    public class AudioAssessmentRenderer : SoundBase
    {
        private AudioAssessmentStimulus Stimulus => stimBase as AudioAssessmentStimulus;

        public AudioAssessmentRenderer(AudioAssessmentStimulus stimulus) : base(stimulus)
        {
        }

        protected override IBGCStream BuildBuffer(bool target, int index)
        {
            String filePath = Path.Combine(DataManagement.PathForDataSubDirectory("Modules", "AudioAssessment"), Stimulus.ImportScheme.GetFilepath(target));
		    if (!WaveEncoding.LoadRALNOFENStream(filePath, out var importedWave))
			    throw new ParameterizedCompositionException($"Unable to load WAV file: {filePath}", Stimulus.GetGroupPath());
            return importedWave.StandardizeRMS((1.0 / 128.0)); //Safe as long as WAV is short. Else it should be streamed from file.
        }
    }
}
