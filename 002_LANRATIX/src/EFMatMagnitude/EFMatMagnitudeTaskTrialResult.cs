/*
 * Trial result that adds presentation and response times, a timeout flag and a switch-trial flag.
 */
using TaskPattern;

namespace EFMatMagnitude {
	public class EFMatMagnitudeTaskTrialResult : GeneralTaskTrialResult {
		public double presentationTime;
		public double responseTime;
		public bool timedOut;
		public bool isSwitchTrial;
	}
}
