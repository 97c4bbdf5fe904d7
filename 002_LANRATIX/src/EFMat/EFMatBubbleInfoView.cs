/*
 * An info view that stays hidden when presented and is shown and hidden only through ShowBubble.
 * ShowMessage writes its text into the title.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TaskPattern;

namespace EFMat {
	public class EFMatBubbleInfoView : EFMatInfoView {
		/// <summary>
		/// Returning false presents nothing here; visibility is left entirely to ShowBubble.
		/// </summary>
		protected override bool DoPresent() {
			return false;
		}

		/// <summary>
		/// Ignores the flag and always hides both parts, so the general show and hide path never
		/// reveals the bubble.
		/// </summary>
		protected override void ShowContainers(bool show) {
			_elements.content.gameObject.SetActive(false);
			_elements.container.gameObject.SetActive(false);
		}

		public void ShowBubble(bool show) {
			// When showing, the container is activated before the content; when hiding, the
			// content is deactivated first.
			if (!show) {
				_elements.content.gameObject.SetActive(show);
				_elements.container.gameObject.SetActive(show);
			} else {
				_elements.container.gameObject.SetActive(show);
				_elements.content.gameObject.SetActive(show);
			}
		}

		/// <summary>
		/// Reuses the inherited title setter as the bubble's only text.
		/// </summary>
		public void ShowMessage(string message) {
			SetTitle(message);
		}
	}
}
