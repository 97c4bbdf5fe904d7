/*
 * Shows its container on present, hides it on dismiss, and passes a tap on its button to the
 * continueAction from its config, handing over itself.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using TaskPattern;

namespace EFMat{
	public class EFMatSectionInfoView : GeneralTaskView{
		private EFMatSectionInfoViewElements _elements => Elements as EFMatSectionInfoViewElements;
		private EFMatSectionInfoViewConfig _config => Config as EFMatSectionInfoViewConfig;

		protected override bool DoPresent () {
			_elements.container.gameObject.SetActive(true);
			return false;
		}

		protected override void AddListeners () {
            // Removing first keeps one TappedContinue registration on the button.
            RemoveListeners();
			_elements.button.onClick.AddListener(TappedContinue);
		}

        protected override bool DoDismiss () {
			_elements.container.gameObject.SetActive(false);
			return false;
		}

        protected override void RemoveListeners () {
			_elements.button.onClick.RemoveAllListeners();
		}

        private void TappedContinue () {
			Debug.Log($"[EFMatSectionInfoView] TappedContinue - {this}\n");
			// With no matching config or no action set, the tap does nothing.
			_config?.continueAction?.Invoke(this);
		}

	}
}
