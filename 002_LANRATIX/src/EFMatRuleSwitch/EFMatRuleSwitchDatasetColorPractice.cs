/*
 * Fills the fixed "color_practice" dataset with two color-rule trials, a blue square then a red
 * circle, in a new Trials list. Count is read after both adds, giving 2, and any earlier trials
 * are discarded.
 */
using System.Collections.Generic;
using UnityEngine;
using EFMatCongruency;

namespace EFMatRuleSwitch {
	public class EFMatRuleSwitchDatasetColorPractice : EFMatRuleSwitchDataset {
		public override EFMatRuleSwitchDataset CreateTrials(double preTaskTime) {
			DatasetId = "color_practice";
			PreTaskTime = preTaskTime;
			Trials = new List<EFMatCongruencyDatasetItem>();
			Trials.Add(CreateTrial(EFMatCongruencyDatasetItem.ProblemType.Color, EFMatCongruencyDatasetItem.StimShape.Square, EFMatCongruencyDatasetItem.StimColor.Blue));
			Trials.Add(CreateTrial(EFMatCongruencyDatasetItem.ProblemType.Color, EFMatCongruencyDatasetItem.StimShape.Circle, EFMatCongruencyDatasetItem.StimColor.Red));
			Count = Trials.Count;
			return this;
		}
	}
}
