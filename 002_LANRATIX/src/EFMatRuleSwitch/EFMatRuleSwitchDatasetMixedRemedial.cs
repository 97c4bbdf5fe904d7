/*
 * Fills the fixed "mixed_remedial" dataset with four trials whose rule alternates color, shape,
 * color, shape, so it changes on every trial. Count ends at 4.
 */
using System.Collections.Generic;
using UnityEngine;
using EFMatCongruency;

namespace EFMatRuleSwitch {
	public class EFMatRuleSwitchDatasetMixedRemedial : EFMatRuleSwitchDataset {
		public override EFMatRuleSwitchDataset CreateTrials(double preTaskTime) {
			DatasetId = "mixed_remedial";
			PreTaskTime = preTaskTime;
			Trials = new List<EFMatCongruencyDatasetItem>();
			// The blue circle appears under both rules in a row, and the red square does the same
			// below. The stimulus stays the same while only the rule changes.
			Trials.Add(CreateTrial(EFMatCongruencyDatasetItem.ProblemType.Color, EFMatCongruencyDatasetItem.StimShape.Circle, EFMatCongruencyDatasetItem.StimColor.Blue));
			Trials.Add(CreateTrial(EFMatCongruencyDatasetItem.ProblemType.Shape, EFMatCongruencyDatasetItem.StimShape.Circle, EFMatCongruencyDatasetItem.StimColor.Blue));
			Trials.Add(CreateTrial(EFMatCongruencyDatasetItem.ProblemType.Color, EFMatCongruencyDatasetItem.StimShape.Square, EFMatCongruencyDatasetItem.StimColor.Red));
			Trials.Add(CreateTrial(EFMatCongruencyDatasetItem.ProblemType.Shape, EFMatCongruencyDatasetItem.StimShape.Square, EFMatCongruencyDatasetItem.StimColor.Red));
			Count = Trials.Count;
			return this;
		}
	}
}
