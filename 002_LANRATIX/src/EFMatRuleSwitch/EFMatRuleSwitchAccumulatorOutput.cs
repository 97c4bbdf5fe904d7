/*
 * Plain data holder filled by EFMatRuleSwitchAccumulator and written out by
 * EFMatRuleSwitchSummaryLogger. Integer counts are updated per trial and split by problem type and
 * by switch versus non-switch. The float accuracies (0 to 1) and double mean reaction times keep
 * their defaults until the accumulator's Output() computes them.
 */
using EFMat;

namespace EFMatRuleSwitch
{
	public class EFMatRuleSwitchAccumulatorOutput:EFMatAccumulatorOutput
	{
		public int totalTrials;
		public int totalCorrect;
		public int totalIncorrect;
		public int totalNoResponse;
		public float totalHitAccuracy;
		public double totalHitAverageReactionTime;

		public int totalColorHits;
		public int totalColorMisses;
		public int totalColorNoResponses;

		public float totalColorHitAccuracy;
		public double totalColorHitAverageReactionTime;
		
		public int totalShapeHits;
		public int totalShapeMisses;
		public int totalShapeNoResponses;
		
		public float totalShapeHitAccuracy;
		public double totalShapeHitAverageReactionTime;
		
		public int totalSwitchHits;
		public int totalSwitchMisses;
		public int totalSwitchNoResponses;
		
		public float totalSwitchHitAccuracy;
		public double totalSwitchHitAverageReactionTime;
		
		public int totalNonSwitchHits;
		public int totalNonSwitchMisses;
		public int totalNonSwitchNoResponses;
		
		public float totalNonSwitchHitAccuracy;
		public double totalNonSwitchHitAverageReactionTime;

	}
}
