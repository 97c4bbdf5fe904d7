/*
 * Property group returning the audiometric stimulus level as a double.
 */
using RALNOFEN.Parameters;
using Stimuli.Transforms.Audiometry;

namespace Stimuli.Transforms.Audiometry
{
    [PropertyGroupTitle("Stimulus Level", "")]
    public interface IAudiometricStimulusLevel : IPropertyGroup
    {
        double GetStimulusLevel();
    }
}
