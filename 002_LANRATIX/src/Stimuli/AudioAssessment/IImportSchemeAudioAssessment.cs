using RALNOFEN.Parameters;

namespace Stimuli.AudioAssessment
{
    [PropertyGroupTitle("Import Scheme", "")]
    public interface IImportSchemeAudioAssessment : IPropertyGroup
    {
        // The WAV file of the target (true) or of the standard (false)
        string GetFilepath(bool target);
    }
}
