/*
 * Fills the "color_assessment" dataset. Trials is replaced with a list from GenerateSequence,
 * given colorProblemCount and a zero second count. Count is set afterwards so it equals the
 * generated size.
 */
using System.Collections.Generic;
using UnityEngine;
using EFMatCongruency;

namespace EFMatRuleSwitch {
	public class EFMatRuleSwitchDatasetColorAssessment : EFMatRuleSwitchDataset {
		public override EFMatRuleSwitchDataset CreateTrials(double preTaskTime, bool colorFirstAssessment, int mixedSetCount, int colorProblemCount, int shapeProblemCount, bool isOnlyOne) {
			DatasetId = "color_assessment";
			PreTaskTime = preTaskTime;
			Trials = new List<EFMatCongruencyDatasetItem>();
			Trials.AddRange(GenerateSequence(colorProblemCount, 0, isOnlyOne));
			Count = Trials.Count;
			return this;
		}
	}
}
