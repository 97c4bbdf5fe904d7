/*
 * Resource whose asset object is an audio stream; Audio casts it on each read.
 */
using RALNOFEN.Audio;

namespace SimpleStimulusResponse.Task.AssetSource.Resources
{
    public class SimpleStimulusResponseAudioResource : SimpleStimulusResponseResourceBase
    {
        public IBGCStream Audio => (IBGCStream)AssetObject;
    }
}
