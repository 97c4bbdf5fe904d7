/*
 * Fills the "shape_assessment" dataset. Trials is replaced with a list from GenerateSequence,
 * given a zero first count and shapeProblemCount. Count is set afterwards so it equals the
 * generated size.
 */
using System.Collections.Generic;
using UnityEngine;
using EFMatCongruency;

namespace EFMatRuleSwitch {
	public class EFMatRuleSwitchDatasetShapeAssessment : EFMatRuleSwitchDataset {
		public override EFMatRuleSwitchDataset CreateTrials(double preTaskTime, bool colorFirstAssessment, int mixedSetCount, int colorProblemCount, int shapeProblemCount, bool isOnlyOne) {
			DatasetId = "shape_assessment";
			PreTaskTime = preTaskTime;
			Trials = new List<EFMatCongruencyDatasetItem>();
			Trials.AddRange(GenerateSequence(0, shapeProblemCount, isOnlyOne));
			Count = Trials.Count;
			return this;
		}
	}
}
