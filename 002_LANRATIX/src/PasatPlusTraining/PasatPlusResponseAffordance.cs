/*
 * Presents a row of answer buttons labeled with consecutive numbers starting at 5, and records
 * which one is tapped. Present sets the minimum, labels button i as 5+i and wires the listeners. A
 * tap removes all listeners, stores 5+index and raises the affordance event, so each presentation
 * accepts one answer. The feedback methods map a value back to its button by subtracting the same
 * minimum and then recolor that button.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using EFMGeneralTask;
using EFMGeneralTask.Goons;

namespace PasatPlusTraining {
public class PasatPlusResponseAffordance : GeneralAffordance
{
	int _buttonMinValue = 0;
	int _selectedValue = 0;
	public PasatPlusResponseAffordanceElements elements{
		get{
			return Elements as PasatPlusResponseAffordanceElements;
		}
	}

	public override IGeneralAffordance Configure(IGeneralAffordanceConfig config)
	{
		return this;
	}

	public override void Present(Action<IGeneralAffordance> presentDone = null) {
		_buttonMinValue = 5;
		elements.buttonsContainer.SetActive(true);
		SetButtonLabels( _buttonMinValue );
		AddListeners();
	}


	private void SetButtonLabels(int startVal)
	{
		for (int i = 0; i < elements.buttons.Count; ++i) {
			elements.buttons[i].GetComponentInChildren<TMP_Text>().text = (startVal + i).ToString();
		}
	}

	private void AddListeners()
	{
		RemoveListeners();

		for (int i = 0; i < elements.buttons.Count; i++) {
			var b = elements.buttons[i];
			// A fresh copy per iteration, so each lambda captures its own button index rather than
			// the shared loop variable.
			var j = i; 
			b.enabled = true;
			b.onClick.AddListener(() => TappedNumButton(j));
		}
	}

	private void RemoveListeners()
	{
		foreach (Button b in elements.buttons) {
			b.onClick.RemoveAllListeners();
			b.enabled = false;
		}
	}

    public void TappedNumButton(int btnIndex)
    {
		RemoveListeners();
		_selectedValue = _buttonMinValue + btnIndex;
		AffordanceEventHandler?.Invoke(this);
    }

	public int SelectedValue()
	{
		return _selectedValue;
	}

	public void ShowSelected(int selectedValue, bool isCorrect)
	{
		// Example: value 7 with minimum 5 picks button 2; a value below 5 or beyond the last
		// button gives an index outside the list.
		int buttonIndex = selectedValue - _buttonMinValue;
		Button button = elements.buttons[buttonIndex]; 
		Color color = isCorrect ? elements.colorCorrect : elements.colorIncorrect;
		ApplyColorToButton(color, button);
	}

	public void ShowCorrect(int correctValue, float duration, Action done)
	{
		int buttonIndex = correctValue - _buttonMinValue;
		Button button = elements.buttons[buttonIndex];
		ApplyColorToButton(elements.colorCorrect, button);
		elements.DoAfterDelay(duration, done);
	}

	public void ClearFeedback()
	{
		foreach (Button button in elements.buttons)
		{
			ApplyColorToButton(Color.white, button);
		}
	}

	private void ApplyColorToButton(Color color, Button button)
	{
		// ColorBlock is a struct, so the copy is edited and then assigned back for the change to
		// take effect.
		ColorBlock colorBlock = button.colors;
		colorBlock.normalColor = color;
		colorBlock.selectedColor = color;
		button.colors = colorBlock;
	}
}

}
