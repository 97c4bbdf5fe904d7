/*
 * Feedback property types, each carrying a duration; the stimulus view waits the trial one before
 * finishing feedback.
 */
namespace EFMatPasatPlus
{
	public class EFMatPasatPlusPracticeFeebackProperties : TaskPattern.ITaskTrialFeedbackProperties
	{
		public float duration;
	}
	
	public class EFMatPasatPlusTrialFeebackProperties : TaskPattern.ITaskTrialFeedbackProperties
	{
		public float duration;
	}
}
