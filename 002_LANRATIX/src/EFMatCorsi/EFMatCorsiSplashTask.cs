/*
 * A splash task whose NextTrial returns null for any input.
 */
using EFMat;
using TaskPattern;
using UnityEngine;

namespace EFMatCorsi
{
	public class EFMatCorsiSplashTask : EFMatSplashTask
	{
		protected override ITaskTrial NextTrial(ITaskTrial currentTrial, ITaskAlgorithmValue algorithmValue) {
			return null;
		}
	}
}
