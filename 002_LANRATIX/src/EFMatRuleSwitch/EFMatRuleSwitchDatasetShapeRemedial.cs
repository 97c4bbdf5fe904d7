/*
 * Fills the fixed "shape_remedial" dataset with two shape-rule trials, a blue square then a red
 * circle. These are the shape practice pairs in reverse order. Trials is rebuilt on each call and
 * Count ends at 2.
 */
using System.Collections.Generic;
using UnityEngine;
using EFMatCongruency;

namespace EFMatRuleSwitch {
	public class EFMatRuleSwitchDatasetShapeRemedial : EFMatRuleSwitchDataset {
		public override EFMatRuleSwitchDataset CreateTrials(double preTaskTime) {
			DatasetId = "shape_remedial";
			PreTaskTime = preTaskTime;
			Trials = new List<EFMatCongruencyDatasetItem>();
			Trials.Add(CreateTrial(EFMatCongruencyDatasetItem.ProblemType.Shape, EFMatCongruencyDatasetItem.StimShape.Square, EFMatCongruencyDatasetItem.StimColor.Blue));
			Trials.Add(CreateTrial(EFMatCongruencyDatasetItem.ProblemType.Shape, EFMatCongruencyDatasetItem.StimShape.Circle, EFMatCongruencyDatasetItem.StimColor.Red));
			Count = Trials.Count;
			return this;
		}
	}
}
