/*
 * A ScriptableObject asset holding the comparison task's large images, small images and shapes.
 * Its lookups wrap one chosen sprite in a new stimulus item.
 */
using System.Collections.Generic;
using UnityEngine;

namespace EFMatComparison
{
    /// <summary>
    /// A ScriptableObject containing the large, small and shape images
    /// </summary>
    [CreateAssetMenu(fileName = "EFMatComparison", menuName = "Assessment Assets/EFMat/EFMat Comparison Stimulus Set", order = 1)]
    public class EFMatComparisonStimulusSet : ScriptableObject
    {
        public string key;
        public List<Sprite> largeImages;
        public List<Sprite> smallImages;
        public List<Sprite> shapes;

        /// <summary>
        /// isLarge picks largeImages, otherwise smallImages. An index outside the chosen list
        /// throws ArgumentOutOfRangeException, and each call returns a new wrapper object.
        /// </summary>
        public IEFMatComparisonStimulusSetItem GetImage(bool isLarge, int imageIndex) {
            List<Sprite> _curImages = isLarge ? largeImages : smallImages;

            return new EFMatComparisonStimulusSetItemSprite {
                sprite = _curImages[imageIndex]
            };
        }

        public IEFMatComparisonStimulusSetItem GetShape(int shapeIndex) {
            return new EFMatComparisonStimulusSetItemSprite {
                sprite = shapes[shapeIndex]
            };
        }
    }
}
