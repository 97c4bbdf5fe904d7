using UnityEngine;

namespace EFMatComparison
{
    /// <summary>
    /// A Unity sprite stimulus set item
    /// </summary>
    public class EFMatComparisonStimulusSetItemSprite : IEFMatComparisonStimulusSetItem
    {
        /// <summary>
        /// Holds whatever the asset list held, so an empty slot gives null.
        /// </summary>
        public Sprite sprite;
    }
}
