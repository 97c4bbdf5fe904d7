/*
 * Tutorial task whose NextTrial returns the current trial, so the same trial runs again.
 */
using RALNOFEN.DataTracking;
using RALNOFEN.Utility;
using UnityEngine;
using RALNOFEN.Audio.Music;
using TaskPattern;

namespace EFMatPasat
{
	public class EFMatPasatTutorialTask : EFMat.EFMatTutorialTask
	{
		protected override ITaskTrial NextTrial(
			ITaskTrial currentTrial,
			ITaskAlgorithmValue algorithmValue
		)
		{
            Debug.Log("[EFMatPasatTutorialTask] NextTrial\n");
            
            return currentTrial;
		}
	}
}
