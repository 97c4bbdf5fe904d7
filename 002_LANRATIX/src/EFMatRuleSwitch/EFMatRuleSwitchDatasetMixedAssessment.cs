/*
 * Fills the "mixed_assessment" dataset from the one-argument GenerateSequence overload, driven
 * only by mixedSetCount. Trials is replaced on each call, and Count is set after generation so it
 * equals the list's length.
 */
using System.Collections.Generic;
using UnityEngine;
using EFMatCongruency;

namespace EFMatRuleSwitch {
	public class EFMatRuleSwitchDatasetMixedAssessment : EFMatRuleSwitchDataset {
		public override EFMatRuleSwitchDataset CreateTrials(double preTaskTime, bool colorFirstAssessment, int mixedSetCount, int colorProblemCount, int shapeProblemCount, bool isOnlyOne) {
			DatasetId = "mixed_assessment";
			PreTaskTime = preTaskTime;
			Trials = new List<EFMatCongruencyDatasetItem>();
			Trials.AddRange(GenerateSequence(mixedSetCount));
			Count = Trials.Count;
			return this;
		}
	}
}
