/*
 * Resource whose asset object is a video path; VideoPath casts it on each read.
 */
namespace SimpleStimulusResponse.Task.AssetSource.Resources
{
    public class SimpleStimulusResponseVideoResource : SimpleStimulusResponseResourceBase
    {
        public string VideoPath => (string)AssetObject;
    }
}
