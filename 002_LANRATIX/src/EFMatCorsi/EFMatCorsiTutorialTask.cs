/*
 * Tutorial task that returns no next trial and finalizes no loggers.
 */
using RALNOFEN.Utility;
using TaskPattern;
using UnityEngine;
using EFMat;

namespace EFMatCorsi {
public class EFMatCorsiTutorialTask : EFMatTutorialTask {
	protected override ITaskTrial NextTrial(ITaskTrial currentTrial, ITaskAlgorithmValue algorithmValue) {
		return null;
	}
	
	protected override void FinalizeLoggers() {
	}
}

}
