/*
 * Holds a keyed list of sprites that can be created from the asset menu, and hands them out one at
 * a time, each wrapped as a stimulus item.
 */
using System.Collections.Generic;
using UnityEngine;

namespace EFMatPasat {
    [CreateAssetMenu(fileName = "EFMatPasat", menuName = "Assessment Assets/EFMat/EFMat Number Line Stimulus Set", order = 1)]
    public class EFMatPasatStimulusSet : ScriptableObject
    {
        public string key;
        public List<Sprite> sprites;

        /// <summary>
        /// Returns null instead of throwing when the list is missing or the index is outside
        /// 0..Count-1. For example, with three sprites, index 3 or -1 gives null. Each call wraps
        /// the sprite in a new item object.
        /// </summary>
        public IEFMatPasatStimulusSetItem GetSprite(int index)
        {
            if (sprites == null) {
                return null;
            }
            
            if (index >= sprites.Count || index < 0) {
                return null;
            }
            
            return new EFMatPasatStimulusSetItemSprite() {
                sprite = sprites[index]
            };
        }
    }
}
