/*
 * Scene references for the response view: the number line, the drag handler, the pip shown while
 * dragging, and the canvas group used to dim submit.
 */
using UnityEngine;
using UnityEngine.UI;
using TaskPattern;

namespace EFMatNumberLine {
	public class EFMatNumberLineResponseViewElements : GeneralTaskResponseViewElements {
		public EFMatNumberLineViewElements numberLineViewElements;
		public EFMatNumberLineDragAndDropper dragAndDropper;
		public Transform pip;
		public CanvasGroup submitButtonCanvasGroup;
	}
}
