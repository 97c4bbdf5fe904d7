/*
 * Defines the countermanding trial result fields and the timing defaults.
 */
using TaskPattern;

namespace EFMatCountermanding
{
	public class EFMatCountermandingTaskTrialResult : GeneralTaskTrialResult
	{
		/// <summary>
		/// responseTime is -1 when the trial timed out.
		/// </summary>
		public double presentationTime, responseTime;

		public bool timedOut;
		public bool isSwitchTrial;
		public EFMatCongruency.EFMatCongruencyDatasetItem.Direction response;
	}

	public class EFMatCountermandingTimingConfig : EFMatCongruency.EFMatCongruencyTimingConfig
	{
		/// <summary>
		/// These private fields hide the inherited members of the same names inside this class.
		/// </summary>
		new float feedbackTime = 1.0f;
		new float itiTime = 1.0f;
	}
}
