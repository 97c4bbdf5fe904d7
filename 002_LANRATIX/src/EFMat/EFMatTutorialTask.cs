using UnityEngine;
using TaskPattern;

namespace EFMat{
	/*
		EFMatTutorialTask.
	 */
	public class EFMatTutorialTask : GeneralTask, ITutorialTask {
	}
}
