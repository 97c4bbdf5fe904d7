/*
 * Mock flanker display that fills five stimulus slots and tints the response buttons. DoPresent
 * runs the base presentation and then shows the default layout from ShowStims2. The press and
 * reset helpers darken or restore the two response buttons. HighlightTarget tints the centre image
 * green until a ShowStims call sets it back to white.
 */
using LightJson;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;
using DG.Tweening;
using RALNOFEN.Scripts;
using RALNOFEN.Audio;

namespace EFMatFlanker
{
	public class EFMatFlankerMockTrialView : EFMat.EFMatMockTrialView
	{
		// Darken button when it is selected. 
		private float _darkenAmount = 0.65f;
		private EFMatFlankerMockTrialViewElements _elements { get { return Elements as EFMatFlankerMockTrialViewElements; } }

		protected override bool DoPresent()
		{
            Debug.Log($"[EFMatFlankerMockTrialView] DoPresent - {Elements}\n");
            base.DoPresent();
			ShowDefaultTrial();

			return false;
		}

		protected override void AddListeners()
		{
			// Without a continue button the method returns before RemoveListeners, so nothing is
			// added or removed.
			if (ContinueButton == null)
				return;

            RemoveListeners();
			ContinueButton.onClick.AddListener(TappedContinue);
        }

        public override void ShowDefaultTrial()
		{
			ShowStims2();
		}

		public void ShowPressRight()
		{
			// Right maps to responseB and left to responseA.
			ButtonColor(_elements.responseViewElements.responseB.button, true);
		}

		public void ShowPressLeft()
		{
			ButtonColor(_elements.responseViewElements.responseA.button, true);
		}

		public void ShowStims1()
		{
			// Every slot, the target included, gets the sprite from GetImage(false).
			EFMat.EFMatCongruencyStimulusSetItemSprite distractorSprite = _elements.stimulusSet.GetImage(false) as EFMat.EFMatCongruencyStimulusSetItemSprite;
			_elements.stimulusSet.GetImage(true);
			SetImage(_elements.stimulusViewElements.distractorA1, distractorSprite.sprite);
			SetImage(_elements.stimulusViewElements.distractorA2, distractorSprite.sprite);
			SetImage(_elements.stimulusViewElements.target, distractorSprite.sprite);
			SetImage(_elements.stimulusViewElements.distractorB1, distractorSprite.sprite);
			SetImage(_elements.stimulusViewElements.distractorB2,  distractorSprite.sprite);
			_elements.stimulusViewElements.target.image.color = Color.white;
		}

		public void ShowStims2()
		{
			EFMat.EFMatCongruencyStimulusSetItemSprite distractorSprite = _elements.stimulusSet.GetImage(false) as EFMat.EFMatCongruencyStimulusSetItemSprite;
			EFMat.EFMatCongruencyStimulusSetItemSprite targetSprite = _elements.stimulusSet.GetImage(true) as EFMat.EFMatCongruencyStimulusSetItemSprite;
			// Slots A1, target and B1 get the target sprite; A2 and B2 get the distractor sprite.
			SetImage(_elements.stimulusViewElements.distractorA1, targetSprite.sprite);
			SetImage(_elements.stimulusViewElements.distractorA2, distractorSprite.sprite);
			SetImage(_elements.stimulusViewElements.target, targetSprite.sprite);
			SetImage(_elements.stimulusViewElements.distractorB1, targetSprite.sprite);
			SetImage(_elements.stimulusViewElements.distractorB2, distractorSprite.sprite);
			// Clears any green tint left by HighlightTarget.
			_elements.stimulusViewElements.target.image.color = Color.white;
		}

		public void HighlightTarget()
		{
			_elements.stimulusViewElements.target.image.color = Color.green;
		}

		public void ResetPresses()
		{
			ButtonColor(_elements.responseViewElements.responseA.button, false);
			ButtonColor(_elements.responseViewElements.responseB.button, false);
		}

		//Color the button based amount selected.
		public void ButtonColor(Button button, bool selected)
		{
			Color startColor = Color.white;
			// With the 0.65 darken amount, a selected button becomes (0.35, 0.35, 0.35) with alpha
			// 1; an unselected one returns to white.
			Color color = (selected == true) ? new Color(startColor.r - _darkenAmount, startColor.g - _darkenAmount, startColor.b - _darkenAmount) : startColor;
			button.image.color = color;
		}

		private void SetImage(EFMatFlankerStimulusItemViewElements imageElements, Sprite sprite)
		{
			// The container is activated on every call, so a slot hidden elsewhere becomes visible
			// once an image is assigned.
			imageElements.container.gameObject.SetActive(true);
			imageElements.image.sprite = sprite;
		}
	}
}
