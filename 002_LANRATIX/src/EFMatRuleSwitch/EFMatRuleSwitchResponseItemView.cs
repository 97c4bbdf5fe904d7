/*
 * Renders one response button. Presenting activates the container and paints the configured sprite
 * and color. Selection darkens the color, and the enabled state dims the canvas group.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;
using TaskPattern;
using EFMat;

namespace EFMatRuleSwitch {
	public class EFMatRuleSwitchResponseItemView : GeneralTaskView {
		private float _darkenAmount = .65f;

		private EFMatRuleSwitchResponseItemViewElements _elements {
			get { return this.Elements as EFMatRuleSwitchResponseItemViewElements; }
		}

		private EFMatRuleSwitchResponseItemViewConfig _config {
			get { return this.Config as EFMatRuleSwitchResponseItemViewConfig; }
		}

		protected override bool DoPresent()
		{
			_elements.container.gameObject.SetActive(true);
			RenderStimlus();
			return false;
		}

		protected virtual void RenderStimlus() {
			this._elements.image.sprite = this._config.sprite;
			SetImageColor(this._config.color);
		}

		private void SetImageColor(Color color) {
			this._elements.image.color = color;
		}

		private Color ImageColor() {
			return this._elements.image.color;
		}

		public void Show(bool show) {
			this._elements.image.gameObject.SetActive(show);
		}

		public void ShowSelected(bool selected) {
			Color selectedColor;
			if (selected) {
				// Subtracts 0.65 from each channel. For example, (1, 0.5, 0.2) becomes (0.35,
				// -0.15, -0.45). The three-argument constructor sets alpha to 1, dropping the
				// configured alpha.
				selectedColor = new Color(this._config.color.r - this._darkenAmount, this._config.color.g - this._darkenAmount, this._config.color.b - this._darkenAmount);
			} else {
				selectedColor = this._config.color;
			}
			this.SetImageColor(selectedColor);
		}

		public void ShowEnabled(bool enabled) {
			// A disabled button shows at 30% opacity; this changes only the look, not input.
			this._elements.canvasGroup.alpha = enabled ? 1.0f : 0.3f;
		}
	}
}
