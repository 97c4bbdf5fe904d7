/*
 * Fills the fixed "shape_practice" dataset with two shape-rule trials, a red circle then a blue
 * square, in a new Trials list. Count is read after both adds, giving 2, and any earlier trials
 * are discarded.
 */
using System.Collections.Generic;
using UnityEngine;
using EFMatCongruency;

namespace EFMatRuleSwitch {
	public class EFMatRuleSwitchDatasetShapePractice : EFMatRuleSwitchDataset {
		public override EFMatRuleSwitchDataset CreateTrials(double preTaskTime) {
			DatasetId = "shape_practice";
			PreTaskTime = preTaskTime;
			Trials = new List<EFMatCongruencyDatasetItem>();
			Trials.Add(CreateTrial(EFMatCongruencyDatasetItem.ProblemType.Shape, EFMatCongruencyDatasetItem.StimShape.Circle, EFMatCongruencyDatasetItem.StimColor.Red));
			Trials.Add(CreateTrial(EFMatCongruencyDatasetItem.ProblemType.Shape, EFMatCongruencyDatasetItem.StimShape.Square, EFMatCongruencyDatasetItem.StimColor.Blue));
			Count = Trials.Count;
			return this;
		}
	}
}
