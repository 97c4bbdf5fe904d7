/*
 * Carries how long feedback lasts and whether the response was correct.
 */
using TaskPattern;

namespace EFMatCancellation
{
	public class EFMatCancellationFeedbackProperties : ITaskTrialFeedbackProperties
	{
		public float duration;
        public bool isCorrect;
	}
}
