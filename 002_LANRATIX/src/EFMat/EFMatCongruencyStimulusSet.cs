/*
 * A Unity asset holding two alternative lists (A and B) each of images, shapes and colors for
 * congruency stimuli. Callers choose a list with a bool and an index, and each lookup wraps its
 * result in a new stimulus item object. Color lookup has a fallback; image and shape lookups do
 * not.
 */
using System.Collections.Generic;
using UnityEngine;

namespace EFMat {
	[CreateAssetMenu(fileName = "EFMatCongruency", menuName = "Assessment Assets/EFMat/EFMat Congruency Stimulus Set", order = 1)]
	public class EFMatCongruencyStimulusSet : ScriptableObject {
		public string key;
		public List<Sprite> imagesA;
		public List<Sprite> imagesB;
		public List<Sprite> shapesA;
		public List<Sprite> shapesB;
		public List<Color> colorsA;
		public List<Color> colorsB;

		/// <summary>
		/// Indexes the chosen list directly, so a null list or an out-of-range index throws; the
		/// index defaults to the first image.
		/// </summary>
		public EFMatCongruencyStimulusSetItemSprite GetImage(bool usesImagesA, int imageIndex = 0) {
			List<Sprite> images = usesImagesA ? imagesA : imagesB;

			return new EFMatCongruencyStimulusSetItemSprite() { sprite = images[imageIndex] };
		}

		public IEFMatCongruencyStimulusSetItem GetShape(bool usesShapesA, int shapeIndex) {
			List<Sprite> shapes = usesShapesA ? shapesA : shapesB;

			return new EFMatCongruencyStimulusSetItemSprite() { sprite = shapes[shapeIndex] };
		}

		/// <summary>
		/// The fallback covers only a missing list or an index at or past Count; for example, with
		/// three colors in colorsB, GetColor(false, 3) yields red.
		/// </summary>
		public IEFMatCongruencyStimulusSetItem GetColor(bool usesColorsA, int colorIndex) {
			List<Color> colors = usesColorsA ? colorsA : colorsB;
			Color color = colors != null && colorIndex < colors.Count ? colors[colorIndex] : Color.red;

			return new IEFMatCongruencyStimulusSetItemColor() { color = color };
		}
	}
}
