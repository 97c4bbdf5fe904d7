/*
 * Resource whose asset object is a texture; Image casts it on each read.
 */
using UnityEngine;

namespace SimpleStimulusResponse.Task.AssetSource.Resources
{
    public class SimpleStimulusResponseImageResource : SimpleStimulusResponseResourceBase
    {
        public Texture2D Image => (Texture2D)AssetObject;
    }
}
