/*
 * A number on the tutorial line whose text color marks it correct, incorrect or default white; the
 * two marking colors are set in the inspector.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace EFMatNumberLine {
	public class EFMatNumberLineTutorialNumber : MonoBehaviour {
		public Color correctColor, incorrectColor;
		public Image divider;
		public TMP_Text number;

		public void ShowCorrect() {
			number.color = correctColor;
		}

		public void ShowIncorrect() {
			number.color = incorrectColor;
		}

		public void ShowDefault() {
			number.color = Color.white;
		}
	}
}
