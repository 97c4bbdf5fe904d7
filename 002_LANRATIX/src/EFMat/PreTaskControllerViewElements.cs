/*
 * Scene references for the pre-task flow: the container it shows, props shared into the tutorial
 * elements, per-controller elements and two keyframe groups.
 */
using UnityEngine;

namespace EFMat{
	public class PreTaskControllerViewElements : MonoBehaviour, TaskPattern.ITaskViewElements {
		public Transform container;
		public EFMatPropsViewElements propsViewElements;
		public EFMatPracticeControllerViewElements practiceControllerElements;
		public EFMatPracticeFeedbackViewElements practiceFeedbackViewElements;
		public EFMatTutorialControllerViewElements tutorialControllerElements;
		public ZENTANOR.TKeyframeGroup ufoKeyframeGroup;
		public ZENTANOR.TKeyframeGroup ufoBeamsGroup;
	}

}
