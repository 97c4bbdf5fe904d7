namespace LANRATIX.ACE.Games.GenericGame
{
	/// <summary>
	/// Unanswered is 0 and the default, and lateAnswerBad is 4, so new items take 5 onward.
	/// </summary>
	public enum AnswerResult
	{
		Unanswered,
		LateAnswer,
		Correct,
		Wrong,
		lateAnswerBad
		//add new items , don't change the order
	}
}
