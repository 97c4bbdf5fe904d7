/*
 * Settings for practice feedback: a duration and the view elements to show it with.
 */
using TaskPattern;
using UnityEngine;

namespace EFMat {
	public class EFMatPracticeFeedbackProperties : ITaskTrialFeedbackProperties {
		public float duration;
		public EFMatPracticeFeedbackViewElements viewElements;
	}
}
