using UnityEngine;
using System.Collections.Generic;

namespace EFMatNumberLine
{
    /// <summary>
    /// A ScriptableObject useful for storing a set of sprites (popular with Number Line) to be later accessed by index.
    /// </summary>
    [CreateAssetMenu(fileName = "EFMatNumberLine", menuName = "Assessment Assets/EFMat/EFMat Number Line Stimulus Set", order = 1)]
    public class EFMatNumberLineStimulusSet : ScriptableObject
    {
        public string key; // can be anything, doesn't need to be based on a value from the filename
        public List<Sprite> sprites;

        /// <summary>
        /// Returns a sprite stimulus item for the given index, or null when there is no sprite at that index.
        /// </summary>
        public IEFMatNumberLineStimulusSetItem GetSprite(int index)
        {
            // An unassigned list acts like an empty one: every index gives null.
            if (sprites == null) return null;

            // bounds check index before it pulls from the list
            if (index >= sprites.Count || index < 0) return null;

            // Each call builds a new wrapper, so repeated calls with one index return distinct
            // objects holding the same sprite.
            return new EFMatNumberLineStimulusSetItemSprite { sprite = sprites[index] };
            
        }
    }
}
