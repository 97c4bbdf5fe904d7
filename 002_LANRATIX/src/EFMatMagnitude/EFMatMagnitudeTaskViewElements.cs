/*
 * Task view element set with nothing beyond the comparison elements.
 */
using EFMat;
using EFMatComparison;

namespace EFMatMagnitude {
	public class EFMatMagnitudeTaskViewElements : EFMatComparisonTaskViewElements {
	}
}
