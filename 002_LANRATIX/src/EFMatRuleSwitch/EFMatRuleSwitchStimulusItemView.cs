/*
 * Timed stimulus display. Presenting clears the previous trial, shows the label at once, then
 * shows the image after ruleSwitchTimingConfig.preTaskTime seconds and hides it after
 * stimDisplayTime more. For example, with values 0.5 and 1, the image is visible from 0.5 to 1.5
 * seconds. Stop cancels every coroutine, and hiding the view calls it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;
using AppSupport;
using TaskPattern;
using ZENTANOR;
using EFMat;

namespace EFMatRuleSwitch {
	public class EFMatRuleSwitchStimulusItemView : GeneralTaskView {
		private Coroutine _pretaskTimeCoroutine;

		private EFMatRuleSwitchStimulusItemViewElements _elements {
			get { return this.Elements as EFMatRuleSwitchStimulusItemViewElements; }
		}

		private EFMatRuleSwitchStimulusItemViewConfig _config {
			get { return this.Config as EFMatRuleSwitchStimulusItemViewConfig; }
		}

		protected override bool DoPresent()
		{
			this._elements.container.gameObject.SetActive(true);
			// Stops leftover timers, so a previous trial's hide cannot blank the new image.
			this.ClearDisplay();
			this.ShowLabel();
			this.CancelCoroutine(this._pretaskTimeCoroutine);
			// The handle is kept, but the hide coroutine started later is not; only
			// CancelCoroutines reaches both.
			this._pretaskTimeCoroutine = this.RunAfterDelay(this._config.ruleSwitchTimingConfig.preTaskTime, this.ShowImage);
			return false;
		}

		private void ClearDisplay() {
			this.Stop();
			this._elements.label.text = "";
			this._elements.image.gameObject.SetActive(false);
		}

		protected virtual void RenderStimlus() {
		}

		private void ShowLabel() {
			this._elements.label.text = this._config.typeIndicator;
		}

		private void ShowImage() {
			this._elements.image.gameObject.SetActive(true);
			this._elements.image.sprite = this._config.sprite;
			this._elements.image.color = this._config.color;
			Action hideImageCallback = this.HideImage;
			RunAfterDelay(this._config.ruleSwitchTimingConfig.stimDisplayTime, hideImageCallback);
		}

		protected void HideImage() {
			// Stopping here also cancels any other coroutine still running on this view.
			this.Stop();
			this._elements.image.gameObject.SetActive(false);
		}
		
		public void Show(bool show) {
			// Timers are stopped only when hiding; showing leaves them running.
			if (!show) {
				this.Stop();
			}
			this._elements.container.gameObject.SetActive(show);
		}

		public void Stop() {
			this.CancelCoroutines();
		}
	}
}
