/*
 * Resource whose asset object is label text; Label casts it on each read.
 */
namespace SimpleStimulusResponse.Task.AssetSource.Resources
{
    public class SimpleStimulusResponseLabelResource : SimpleStimulusResponseResourceBase
    {
        public string Label => (string)AssetObject;
    }
}
