/*
 * Shows the static example stimuli for the magnitude tutorial. Presenting fills in the first
 * example pair. The tutorial view later swaps in the second pair and toggles outlines on stimulus
 * A (left) or B (right) to cue which side to press. The config's mock trial type decides whether
 * each pair is drawn as fractions or as whole-number labels.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TaskPattern;
using ZENTANOR;
using EFMat;
using RALNOFEN.Scripting;
using RALNOFEN.Extensions;
using DG.Tweening;

namespace EFMatMagnitude {
	public class EFMatMagnitudeMockTrialView : EFMatMockTrialView {

		EFMatMagnitudeMockTrialViewElements _elements { get {return Elements as EFMatMagnitudeMockTrialViewElements;}}
		EFMatMagnitudeMockTrialViewConfig _config { get {return Config as EFMatMagnitudeMockTrialViewConfig;}}

		protected override bool DoPresent() {
			Debug.Log("[EFMatMagnitudeMockTrialView] DoPresent - " + string.Format("{0}\n",Elements));
			base.DoPresent();
			ShowDefaultTrial();

			return false;
		}

		protected override void AddListeners() {
			if (ContinueButton == null) {
				return;
			}
			// Removing first keeps repeated calls from registering TappedContinue more than once
			// on the same button.
			RemoveListeners();
			ContinueButton.onClick.AddListener(TappedContinue);
		}

		public override void ShowDefaultTrial(){
			ShowNumberSet1();
		}

		public void ShowPressRight(){
			_elements.stimulusViewElements.stimBViewElements.outline.gameObject.SetActive(true);
		}

		public void ShowPressLeft(){
			_elements.stimulusViewElements.stimAViewElements.outline.gameObject.SetActive(true);
		}

		public void ResetPresses(){
			_elements.stimulusViewElements.stimBViewElements.outline.gameObject.SetActive(false);
			_elements.stimulusViewElements.stimAViewElements.outline.gameObject.SetActive(false);
		}

		/// <summary>
		/// In the first pair the right stimulus is larger: 2/3 over 1/3, or 23 over 14.
		/// </summary>
		public void ShowNumberSet1(){

			// Only the elements for the chosen kind are activated; the other kind's elements are
			// left as they were.
			if (_config.mockTrialType == EFMatMagnitudeMockTrialViewConfig.MockTrialType.Fractions) {

				_elements.stimulusViewElements.stimAViewElements.fractionViewElements.container.gameObject.SetActive(true);
				_elements.stimulusViewElements.stimAViewElements.fractionViewElements.numerator.text = "1";
				_elements.stimulusViewElements.stimAViewElements.fractionViewElements.denomiator.text = "3";
				_elements.stimulusViewElements.stimBViewElements.fractionViewElements.container.gameObject.SetActive(true);
				_elements.stimulusViewElements.stimBViewElements.fractionViewElements.numerator.text = "2";
				_elements.stimulusViewElements.stimBViewElements.fractionViewElements.denomiator.text = "3";
				
			}else {
				_elements.stimulusViewElements.stimAViewElements.label.gameObject.SetActive(true);
				_elements.stimulusViewElements.stimAViewElements.label.text = "14";
				_elements.stimulusViewElements.stimBViewElements.label.gameObject.SetActive(true);
				_elements.stimulusViewElements.stimBViewElements.label.text = "23";
			}

		}

		/// <summary>
		/// In the second pair the left stimulus is larger: 3/16 is above 1/8, which is 2/16, and 48
		/// is above 36.
		/// </summary>
		public void ShowNumberSet2(){
			
			if (_config.mockTrialType == EFMatMagnitudeMockTrialViewConfig.MockTrialType.Fractions) {

				_elements.stimulusViewElements.stimAViewElements.fractionViewElements.container.gameObject.SetActive(true);
				_elements.stimulusViewElements.stimAViewElements.fractionViewElements.numerator.text = "3";
				_elements.stimulusViewElements.stimAViewElements.fractionViewElements.denomiator.text = "16";
				_elements.stimulusViewElements.stimBViewElements.fractionViewElements.container.gameObject.SetActive(true);
				_elements.stimulusViewElements.stimBViewElements.fractionViewElements.numerator.text = "1";
				_elements.stimulusViewElements.stimBViewElements.fractionViewElements.denomiator.text = "8";

			}else {
				
				_elements.stimulusViewElements.stimAViewElements.label.gameObject.SetActive(true);
				_elements.stimulusViewElements.stimAViewElements.label.text = "48";
				_elements.stimulusViewElements.stimBViewElements.label.gameObject.SetActive(true);
				_elements.stimulusViewElements.stimBViewElements.label.text = "36";

			}
		}
	}
}
