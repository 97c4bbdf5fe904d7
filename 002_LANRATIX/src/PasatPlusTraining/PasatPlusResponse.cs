/*
 * Turns a button press into a response output carrying the chosen number, and shows per-trial
 * feedback on the same answer buttons. A wrong choice is tinted with the incorrect color, and the
 * correct button is always tinted with the correct color. After half a second, every button is
 * reset to white and the response hands itself back to the caller.
 */
using System;
using EFMGeneralTask.Response;
using EFMGeneralTask.Trial;
using PasatPlusTraining;

namespace PasatPlusTraining {

public class PasatPlusResponse: GeneralResponse, ITrialFeedback
{
	private Action<ITrialFeedback> _feedbackDone;

	public void PresentTrialFeedback(ITrialFeedbackProperties properties, Action<ITrialFeedback> done)
    {
		_feedbackDone = done;
        var feedbackProperties = properties as PasatPlusTrialFeedbackProperties;
		var affordance = Responder.Affordance as PasatPlusResponseAffordance;
		// A correct choice gets no separate marking, since ShowCorrect already colors that same
		// button.
		var selectedNumberIsCorrect = feedbackProperties.selectedNumber == feedbackProperties.correctNumber;
		if (!selectedNumberIsCorrect)
		{
			affordance.ShowSelected(feedbackProperties.selectedNumber, selectedNumberIsCorrect);
		}
		affordance.ShowCorrect(feedbackProperties.correctNumber, 0.5f, PresentTrialFeedbackDone);
    }

    private void ClearFeedback()
    {
		var affordance = Responder.Affordance as PasatPlusResponseAffordance;
		affordance.ClearFeedback();
    }

	private void PresentTrialFeedbackDone() {
		ClearFeedback();
		_feedbackDone?.Invoke(this);
	}

	protected override IResponseOutput ConstructResponseOutput(IResponderOutput responderOutput)
	{
		PasatPlusResponseAffordance affordance = Responder.Affordance as PasatPlusResponseAffordance;
		return new PasatPlusResponseOutput() {
			responderOutput = responderOutput,
			selectedNumber = affordance.SelectedValue()
		};
	}
}

}
