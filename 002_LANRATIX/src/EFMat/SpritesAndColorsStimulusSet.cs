/*
 * A Unity asset holding A and B lists of images, shapes and colors. It returns sprites and colors
 * directly instead of wrapping them in item objects.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace EFMat {
	[CreateAssetMenu(fileName = "SpritesAndColors", menuName = "Assessment Assets/EFMat/SpritesAndColors Stimulus Set", order = 1)]
	public class SpritesAndColorsStimulusSet : ScriptableObject {
		public string key;
		public List<Sprite> imagesA;
		public List<Sprite> imagesB;
		public List<Sprite> shapesA;
		public List<Sprite> shapesB;
		public List<Color> colorsA;
		public List<Color> colorsB;

		/// <summary>
		/// No fallback is provided, so a null list or an out-of-range index throws.
		/// </summary>
		public Sprite GetImage(bool usesImagesA, int imageIndex) {
			List<Sprite> images = usesImagesA ? imagesA : imagesB;

			return images[imageIndex];
		}

		public Color GetColor(bool usesColorsA, int colorIndex) {
			List<Color> colors = usesColorsA ? colorsA : colorsB;
			// A missing list or an index at or past Count gives red; for example, with two colors
			// in colorsA, GetColor(true, 2) returns red.
			if (colors == null || colorIndex >= colors.Count) { return Color.red; }

			return colors[colorIndex];
		}
	}
}
