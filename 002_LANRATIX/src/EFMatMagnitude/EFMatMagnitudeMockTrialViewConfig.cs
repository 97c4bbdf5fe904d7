/*
 * Adds to the mock trial view config a choice between whole-number and fraction example stimuli.
 */
using ZENTANOR;
using EFMat;
using UnityEngine;

namespace EFMatMagnitude {
    public class EFMatMagnitudeMockTrialViewConfig : EFMatMockTrialViewConfig {
        public MockTrialType mockTrialType;
		public enum MockTrialType {Whole, Fractions};
    }
}
