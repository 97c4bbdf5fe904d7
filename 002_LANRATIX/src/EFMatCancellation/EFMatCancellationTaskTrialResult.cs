/*
 * Holds one trial's scores, timing, the tapped index sequence and the action log, filled in by the
 * task when it evaluates a trial.
 */
using System.Collections.Generic;
using TaskPattern;

namespace EFMatCancellation
{
	public class EFMatCancellationTaskTrialResult : GeneralTaskTrialResult
	{
		public int hits;
		public int misses;
		public int falseAlarms;
		public bool perfectAnswer;
        public bool timeOut;
        public int lastSelectedIndex;
		
		public double presentationTime;
		public double endTime;

		public List<int> responseSequence;
        public List<EFMatCancellationActionOutput> actionLog;
	}
}
