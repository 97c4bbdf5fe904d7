/*
 * Task view for magnitude comparison that reads its elements as the magnitude element type.
 */
using EFMat;
using EFMatComparison;
using TaskPattern;

namespace EFMatMagnitude {
	public class EFMatMagnitudeTaskView : EFMatComparisonTaskView, ITaskTrialFeedback, ITrialLifecycleDelegate {
		EFMatMagnitudeTaskViewElements _elements => Elements as EFMatMagnitudeTaskViewElements;
	}
}
