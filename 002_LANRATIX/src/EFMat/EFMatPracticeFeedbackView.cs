/*
 * Practice feedback view whose present and dismiss steps do nothing in the base form: both return
 * false and leave the elements untouched.
 */
using UnityEngine;
using DG.Tweening;
using TaskPattern;

namespace EFMat {
	public class EFMatPracticeFeedbackView : GeneralTaskView {
		private EFMatPracticeFeedbackViewElements _elements { get { return Elements as EFMatPracticeFeedbackViewElements; } }
		private EFMatPracticeFeedbackViewConfig _config { get { return Config as EFMatPracticeFeedbackViewConfig; } }

		protected override bool DoPresent() {
			return false;
		}

		protected override bool DoDismiss() {
			return false;
		}

	}
}
