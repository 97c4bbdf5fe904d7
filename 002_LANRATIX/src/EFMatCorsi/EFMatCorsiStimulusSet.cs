/*
 * Asset holding a key, a list of sprites, and the idle and active block colors that the Corsi item
 * views read.
 */
using System.Collections.Generic;
using UnityEngine;

namespace EFMatCorsi
{
    [CreateAssetMenu(fileName = "EFMatCorsi", menuName = "Assessment Assets/EFMat/EFMat Corsi Stimulus Set", order = 1)]
    public class EFMatCorsiStimulusSet : ScriptableObject
    {
        public string key;

        public List<Sprite> sprites;

        public IEFMatCorsiStimulusSetItem GetSprite(int index)
        {
            if (sprites == null)
            {
                return null;
            }
            // Each call wraps the sprite in a new item object. A null list, a negative index, or
            // an index at or above Count (for example index 3 with 3 sprites) returns null.
            return index >= sprites.Count || index < 0 ? null : new EFMatCorsiStimulusSetItemSprite {sprite = sprites[index]};
        }

        public Color blockColor = Color.blue;

        public Color blockActiveColor = Color.green;
    }
}
