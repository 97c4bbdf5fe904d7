using TaskPattern;

namespace EFMatCorsiDistractor
{
	/// <summary>
	/// Conforms to the required ITaskTrialFeedbackProperties interface by providing the timing configuration.
	/// </summary>
	public class EFMatCorsiDistractorFeedbackProperties : ITaskTrialFeedbackProperties
	{
		/// <summary>
		/// Carries only the timing configuration.
		/// </summary>
		public EFMatCorsiDistractorTimingConfig timingConfig;
	}
}
