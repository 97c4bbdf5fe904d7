/*
 * Per-showing practice feedback settings: whether the answer was correct and how long to show the
 * result.
 */
using TaskPattern;

namespace EFMat {
	public class EFMatPracticeFeedbackViewConfig : ITaskViewConfig {
		public bool isCorrect;
		public float duration;
	}
}
