using UnityEngine;

namespace EFMatNumberLine
{
    /// <summary>
    /// A Stimulus item representing a gameobject for NumberLine.
    /// </summary>
    public class EFMatNumberLineStimulusSetItemGameObject : IEFMatNumberLineStimulusSetItem
    {
        /// <summary>
        /// Callers cast IEFMatNumberLineStimulusSetItem to the concrete type to reach the
        /// gameObject or sprite.
        /// </summary>
        public GameObject gameObject;
    }

    /// <summary>
    /// A stimulus item represents a sprite for NumberLine's stimulus.
    /// </summary>
    public class EFMatNumberLineStimulusSetItemSprite : IEFMatNumberLineStimulusSetItem
    {
        /// <summary>
        /// The sprite representing the stimulus visuals of the item.
        /// </summary>
        public Sprite sprite;
    }
}
