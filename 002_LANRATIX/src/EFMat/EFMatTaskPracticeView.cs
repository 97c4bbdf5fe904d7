/*
 * A general task view type for practice, with no members of its own.
 */
using UnityEngine;

namespace EFMat {
	public class EFMatTaskPracticeView : TaskPattern.GeneralTaskView {
	}
}
