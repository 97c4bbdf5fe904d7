using System;
using EFMGeneralTask;
using EFMGeneralTask.Trial;

namespace PasatPlusTraining {

// A PASAT+ trial: the sum is shown, a number is picked, then the response shows which number was right.
public class PasatPlusTrial : GeneralTrial, ITrialFeedback
{
	private Action<ITrialFeedback> _feedbackDone;

	public void PresentTrialFeedback(ITrialFeedbackProperties properties, Action<ITrialFeedback> done)
	{
		var responseFeedback = Response as ITrialFeedback;
		if (responseFeedback == null)
		{
			done?.Invoke(this);
			return;
		}

		_feedbackDone = done;
		responseFeedback.PresentTrialFeedback(properties, ResponseFeedbackDone);
	}

	private void ResponseFeedbackDone(ITrialFeedback responseFeedback)
	{
		var done = _feedbackDone;
		_feedbackDone = null;
		done?.Invoke(this);
	}
}

public class PasatPlusTrialFeedbackProperties : ITrialFeedbackProperties
{
	public int selectedNumber;
	public int correctNumber;
}

}
