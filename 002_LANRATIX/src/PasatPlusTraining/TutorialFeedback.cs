/*
 * Shows one explanation screen at a time on shared view elements and calls back when the user taps
 * continue. Show stores the callback, sets the message, wires the button and reveals the view.
 * Continue hides it and invokes the stored callback once. A second Show before Continue replaces
 * the waiting callback.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace PasatPlusTraining {

public class TutorialFeedbackViewElements : MonoBehaviour
{
	public GameObject panel;
	public TMP_Text message;
	public Button btnContinue;
}

// The explanation screens shown between the PASAT+ blocks: 1-3 before the first block (remedial practice, practice,
// assessment), 4-6 before the second block with the larger sums.
public class TutorialFeedback
{
	private readonly TutorialFeedbackViewElements _elements;
	private Action _done;

	public TutorialFeedback(TutorialFeedbackViewElements elements)
	{
		_elements = elements;
	}

	public void ShowRemedialPracticeIntro(Action done) { Show("Let's practice once more. Add the last two numbers you saw and tap the answer.", done); }
	public void ShowPracticeIntro(Action done) { Show("Let's practice. Add the last two numbers you saw and tap the answer.", done); }
	public void ShowAssessmentIntro(Action done) { Show("Now let's play! Add the last two numbers you saw and tap the answer as fast as you can.", done); }
	public void ShowLargerSumsRemedialPracticeIntro(Action done) { Show("The sums get bigger now. Let's practice once more.", done); }
	public void ShowLargerSumsPracticeIntro(Action done) { Show("The sums get bigger now. Let's practice.", done); }
	public void ShowLargerSumsAssessmentIntro(Action done) { Show("The sums get bigger now. Keep adding the last two numbers as fast as you can.", done); }

	private void Show(string message, Action done)
	{
		_done = done;
		_elements.message.text = message;
		// Clearing first leaves a single Continue listener even when Show runs again on the same
		// button.
		_elements.btnContinue.onClick.RemoveAllListeners();
		_elements.btnContinue.onClick.AddListener(Continue);
		_elements.panel.SetActive(true);
		// Continue deactivates both the panel and the elements' own object, so both must be turned
		// back on here.
		_elements.gameObject.SetActive(true);
	}

	private void Continue()
	{
		_elements.btnContinue.onClick.RemoveAllListeners();
		_elements.panel.SetActive(false);
		_elements.gameObject.SetActive(false);
		// Taking and clearing _done before the call lets the callback start the next screen with
		// Show without its new callback being wiped.
		var done = _done;
		_done = null;
		done?.Invoke();
	}
}

}
