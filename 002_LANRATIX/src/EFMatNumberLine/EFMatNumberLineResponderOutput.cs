/*
 * Per-trial response record. On timeout, timeOut is true, selectedAnswer is 0 and the other answer
 * and timing fields are -1.
 */
using UnityEngine;
using TaskPattern;

namespace EFMatNumberLine {
	public class EFMatNumberLineResponderOutput : GeneralTaskResponderOutput {
		public float selectedAnswer;
		public double firstClick;
		public double responseTime;
		public float firstAnswer;
		public float finalAnswer;
		public bool timeOut;
	}
}
