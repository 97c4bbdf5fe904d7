/*
 * Steps through a list of example value pairs in a view that has a message and a Next button.
 * Begin goes back to the first pair, replaces any Next listeners with its own, shows the view and
 * writes the first sum. Each Next press moves on one pair. After the last pair it clears the
 * listeners, hides the view and calls the done callback once.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace PasatPlusTraining {

public class PasatPlusTutorialStimValue
{
	public int firstValue;
	public int secondValue;

	public PasatPlusTutorialStimValue(int firstValue, int secondValue)
	{
		this.firstValue = firstValue;
		this.secondValue = secondValue;
	}
}

public class PasatPlusTutorialConfig
{
	public PasatPlusTutorialView view;
	public List<PasatPlusTutorialStimValue> stimValues;
	public TutorialFeedback tutorialFeedback;
}

public class PasatPlusTutorialView : MonoBehaviour
{
	public TMP_Text message;
	public Button btnNext;
}

// Walks through the example sums one by one: each new number is added to the one before it.
public class PasatPlusTutorial
{
	private readonly PasatPlusTutorialConfig _config;
	private Action<PasatPlusTutorial> _tutorialDone;
	private int _index;

	public PasatPlusTutorial(PasatPlusTutorialConfig config)
	{
		_config = config;
	}

	public void Begin(Action<PasatPlusTutorial> tutorialDone)
	{
		_tutorialDone = tutorialDone;
		_index = 0;
		_config.view.btnNext.onClick.RemoveAllListeners();
		_config.view.btnNext.onClick.AddListener(Next);
		_config.view.gameObject.SetActive(true);
		ShowStep();
	}

	private void ShowStep()
	{
		// stimValues must hold at least one pair, because Begin shows index 0 without checking the
		// count.
		var value = _config.stimValues[_index];
		_config.view.message.text = $"{value.firstValue} + {value.secondValue} = {value.firstValue + value.secondValue}\n" +
		                            "Add the number you just saw to the one before it.";
	}

	private void Next()
	{
		_index++;
		if (_index < _config.stimValues.Count)
		{
			ShowStep();
			return;
		}

		_config.view.btnNext.onClick.RemoveAllListeners();
		_config.view.gameObject.SetActive(false);
		// The callback is cleared before it is called, so the callback may call Begin again.
		var done = _tutorialDone;
		_tutorialDone = null;
		done?.Invoke(this);
	}
}

}
